// Stand-in for the control system's SIMPL# runtime (Crestron.SimplSharp) and for the namespaces the
// module names but does not use, written to build, run and test UserModuleClass_CYRENOR here; it is
// not the real runtime. CEvent and CMutex hand on to System.Threading.
using System.Threading;

namespace Crestron.SimplSharp
{
    public static class InitialParametersClass
    {
        public static bool ResolveHostName { get; set; }
    }

    public class CCriticalSection
    {
    }

    public class CEvent
    {
        readonly AutoResetEvent waitHandle = new AutoResetEvent(false);

        public bool Set()
        {
            return waitHandle.Set();
        }

        public bool Reset()
        {
            return waitHandle.Reset();
        }

        public bool Wait(int timeOutInMs)
        {
            return waitHandle.WaitOne(timeOutInMs);
        }

        public void Close()
        {
            waitHandle.Close();
        }
    }

    public class CMutex
    {
        readonly Mutex mutex = new Mutex();

        public bool WaitForMutex()
        {
            return mutex.WaitOne();
        }

        public void ReleaseMutex()
        {
            mutex.ReleaseMutex();
        }

        public void Close()
        {
            mutex.Close();
        }
    }
}

namespace Crestron.SimplSharpPro
{
}

namespace Crestron.SimplSharpPro.CrestronThread
{
}

namespace Crestron.SimplSharpPro.Diagnostics
{
}

namespace Crestron.SimplSharpPro.DeviceSupport
{
}

namespace Amib.Threading
{
}
