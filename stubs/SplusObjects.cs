// Stand-in for the control system's S+ runtime (Crestron.Logos.SplusObjects), written to build, run
// and test UserModuleClass_CYRENOR here; it is not the real runtime. It holds only the members the
// module calls. On the control system Gather waits on its own thread until the delimiter arrives;
// here the host runs change handlers on the thread that delivers the data, so Gather cannot wait:
// without the delimiter it returns empty text and leaves the buffer as it is, and the change event
// of the next delivery gathers the whole reply.
using System;
using System.Collections.Generic;

namespace Crestron.Logos.SplusLibrary
{
}

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding
    {
        eEncodingASCII
    }

    public class SignalEventArgs : EventArgs
    {
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    public abstract class SplusObject
    {
        // Keyed by join number; the host reads them to reach the module's signals.
        public Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        public Dictionary<uint, BufferInput> m_StringInputList = new Dictionary<uint, BufferInput>();
        protected SplusStructureBase NVRAM;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
        }

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args)
        {
            return new SplusExecutionContext();
        }

        protected void ObjectCatchHandler(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }

        protected void ObjectFinallyHandler(SignalEventArgs args)
        {
        }
    }

    public class CrestronString
    {
        readonly int capacity;
        string value = "";

        public CrestronString(CrestronStringEncoding encoding, int capacity, SplusObject owner)
        {
            this.capacity = capacity;
        }

        public void UpdateValue(string newValue)
        {
            value = newValue.Length > capacity ? newValue.Substring(0, capacity) : newValue;
        }

        public override string ToString()
        {
            return value;
        }
    }

    public class StringOutput : CrestronString
    {
        public StringOutput(uint join, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, ushort.MaxValue, owner)
        {
        }
    }

    public class InputChangeHandlerWrapper
    {
        internal readonly Func<object, object> Handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool runOnOwnThread)
        {
            Handler = handler;
        }
    }

    public class BufferInput
    {
        readonly int size;
        internal string Text = "";
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public BufferInput(uint join, int size, SplusObject owner)
        {
            this.size = size;
        }

        // For the host: appends a block of serial data, dropping the oldest characters beyond the
        // buffer's size, then runs every change handler on the calling thread.
        public void Deliver(string data)
        {
            Text += data;
            if (Text.Length > size)
                Text = Text.Substring(Text.Length - size);
            foreach (InputChangeHandlerWrapper wrapper in OnSerialChange)
                wrapper.Handler(new SignalEventArgs());
        }
    }

    public class SocketInfo
    {
        public bool ResolveHostName;

        public SocketInfo(int count, SplusObject owner)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int index, bool isArray, bool isNvram)
        {
        }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner)
        {
        }

        public void PopulateCustomAttributeList(bool value)
        {
        }
    }

    public static class Functions
    {
        // Returns the text up to and including the first delimiter and removes it from the buffer;
        // empty text, with the buffer left as it is, while the delimiter has not arrived.
        public static string Gather(string delimiter, BufferInput buffer)
        {
            int index = buffer.Text.IndexOf(delimiter, StringComparison.Ordinal);
            if (index < 0)
                return "";
            string gathered = buffer.Text.Substring(0, index + delimiter.Length);
            buffer.Text = buffer.Text.Substring(gathered.Length);
            return gathered;
        }

        // 1-based position of the first match, 0 when absent.
        public static int Find(string match, CrestronString source)
        {
            return source.ToString().IndexOf(match, StringComparison.Ordinal) + 1;
        }

        // count characters from the 1-based start, stopping at the end of the text.
        public static string Mid(CrestronString source, int start, int count)
        {
            string text = source.ToString();
            if (start > text.Length)
                return "";
            return text.Substring(start - 1, Math.Min(count, text.Length - start + 1));
        }

        public static int Length(BufferInput buffer)
        {
            return buffer.Text.Length;
        }

        public static void ClearBuffer(BufferInput buffer)
        {
            buffer.Text = "";
        }

        public static bool TestForTrue(int value)
        {
            return value != 0;
        }

        public static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
