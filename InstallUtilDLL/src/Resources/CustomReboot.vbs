' CustomReboot.vbs: restarts the computer; CoreUtils.vbs lies in the same folder.
Option Explicit

Dim fso, folder
Set fso = CreateObject("Scripting.FileSystemObject")
folder = fso.GetParentFolderName(WScript.ScriptFullName)
ExecuteGlobal fso.OpenTextFile(fso.BuildPath(folder, "CoreUtils.vbs")).ReadAll()

WScript.Quit RunCommand("shutdown.exe /r /t 0")
