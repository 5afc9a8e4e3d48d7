@echo off
rem Starts the simulator from this script's folder with the arguments given (-VR, -BackgroundTest).
"%~dp0FlightSimRuntime.exe" %*
exit /b %ERRORLEVEL%
