// Example host: it does the control system's part for UserModuleClass_CYRENOR, on the stand-in
// runtime in stubs/. It creates and initialises the module as the host does, delivers each line of
// standard input (without its line end) to FROM_DEVICE$ (input join 0) as one block of serial data,
// and after each line prints every string output whose text changed. It ends with standard input.
using System;
using Crestron.Logos.SplusObjects;
using UserModule_CYRENOR;

public static class Program
{
    static readonly string[] OutputNames =
    {
        "ALLGROUPSVOLUME$", "GROUPAVOLUME$", "GROUPBVOLUME$", "GROUPCVOLUME$", "GROUPDVOLUME$",
        "GROUPEVOLUME$", "GROUPFVOLUME$", "GROUPGVOLUME$", "GROUPHVOLUME$"
    };

    public static void Main()
    {
        var module = new UserModuleClass_CYRENOR("CYRENOR", "1", CrestronStringEncoding.eEncodingASCII);
        module.LogosSplusInitialize();
        module.LogosSimplSharpInitialize();

        var shown = new string[OutputNames.Length];
        for (uint join = 0; join < OutputNames.Length; join++)
            shown[join] = module.m_StringOutputList[join].ToString();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            module.m_StringInputList[0].Deliver(line);
            for (uint join = 0; join < OutputNames.Length; join++)
            {
                string text = module.m_StringOutputList[join].ToString();
                if (text == shown[join])
                    continue;
                shown[join] = text;
                Console.WriteLine(OutputNames[join] + " = " + text);
            }
        }
    }
}
