' CoreUtils.vbs: helpers shared by the custom reboot scripts.
Option Explicit

' Runs a command line hidden, waits for it and returns its exit code.
Function RunCommand(commandLine)
    Dim shell
    Set shell = CreateObject("WScript.Shell")
    RunCommand = shell.Run(commandLine, 0, True)
End Function
