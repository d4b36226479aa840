using System;
using System.IO;
using Crestron.Logos.SplusObjects;
using UserModule_CYRENOR;
using Xunit;

public class ModuleTests
{
    static UserModuleClass_CYRENOR StartModule()
    {
        var module = new UserModuleClass_CYRENOR("CYRENOR", "1", CrestronStringEncoding.eEncodingASCII);
        module.LogosSplusInitialize();
        return module;
    }

    static string Output(UserModuleClass_CYRENOR module, uint join)
    {
        return module.m_StringOutputList[join].ToString();
    }

    [Fact]
    public void ExampleHostStartsTheModuleAndShowsChangedOutputs()
    {
        // Console streams are process-wide, so the originals are kept and restored in finally even
        // if Main throws.
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        var printed = new StringWriter();
        try
        {
            Console.SetIn(new StringReader("All Groups Vol=-20db\nGroup:H Vol=-1\n5db\n"));
            Console.SetOut(printed);
            Program.Main();
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        // The second line's reply stays in the buffer until the third completes it as Group:H
        // Vol=-15db; line ends are normalised because WriteLine may write \r\n.
        Assert.Equal("ALLGROUPSVOLUME$ = -20db\nGROUPHVOLUME$ = -15db\n", printed.ToString().Replace("\r\n", "\n"));
    }

    [Fact]
    public void RepliesSetTheOutputsOfTheirLabels()
    {
        var module = StartModule();
        BufferInput fromDevice = module.m_StringInputList[0];

        fromDevice.Deliver("All Groups Vol=-20db");
        fromDevice.Deliver("Group:A Vol=-12.5db");
        fromDevice.Deliver("Group:H Vol=0db");

        Assert.Equal("-20db", Output(module, 0));
        Assert.Equal("-12.5db", Output(module, 1));
        Assert.Equal("0db", Output(module, 8));
        for (uint join = 2; join <= 7; join++)
            Assert.Equal("", Output(module, join));
    }

    [Fact]
    public void SplitUnlabelledAndPrefixedReplies()
    {
        var module = StartModule();
        BufferInput fromDevice = module.m_StringInputList[0];

        fromDevice.Deliver("Group:B Vol=-");
        Assert.Equal("", Output(module, 2));
        fromDevice.Deliver("6db");
        Assert.Equal("-6db", Output(module, 2));

        // A gathered reply with no known label changes no output.
        fromDevice.Deliver("Mute=On db");
        for (uint join = 0; join <= 8; join++)
            Assert.Equal(join == 2 ? "-6db" : "", Output(module, join));

        // Text before the label, here a line end, does not stop the C reply from setting its
        // output.
        fromDevice.Deliver("\r\nGroup:C Vol=-3db");
        Assert.Equal("-3db", Output(module, 3));
    }

    [Fact]
    public void IsNullGivesOneOnlyForNull()
    {
        var module = StartModule();
        Assert.Equal(1, module.IsNull(null));
        Assert.Equal(0, module.IsNull(new object()));
    }

    [Fact]
    public void EventWaitGivesOneOnlyOnceSet()
    {
        var signal = new UserModuleClass_CYRENOR.__CEvent__();
        // Before Set, Wait times out after 10 ms and gives 0.
        Assert.Equal(0, signal.Wait(10));
        Assert.Equal(1, signal.Set());
        Assert.Equal(1, signal.Wait(10));
        signal.Close();
    }

    [Fact]
    public void MutexIsTakenThenReleasedAndClosed()
    {
        var mutex = new UserModuleClass_CYRENOR.__CMutex__();
        Assert.Equal(1, mutex.WaitForMutex());
        mutex.ReleaseMutex();
        mutex.Close();
    }
}
