@echo off
rem diskpartclean.bat: removes every partition of disk 0 with diskpart.
set SCRIPT=%TEMP%\diskpartclean.txt
echo select disk 0> "%SCRIPT%"
echo clean>> "%SCRIPT%"
diskpart /s "%SCRIPT%"
exit /b %ERRORLEVEL%
