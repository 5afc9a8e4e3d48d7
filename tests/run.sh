#!/usr/bin/env bash
# Builds the launcher, then runs it with mono from a folder of its own beside the stand-ins, one
# check a job, and compares what the stand-in printed and the exit code.
set -u
cd "$(dirname "$0")/.."
dotnet build src -c Release -nologo -v q >/dev/null || { echo "build failed"; exit 1; }
folder=$(mktemp -d)
cp src/bin/Release/net48/* stubs/FlightSimRuntime.exe "$folder"
export PATH="$PWD/stubs:$PATH"
cd /
passed=0 failed=0
check() { # name, exit code wanted, output wanted, launcher arguments...
  local name=$1 code=$2 want=$3 got rc
  shift 3
  got=$(timeout 30 mono "$folder/WindowsEntry.exe" "$@" 2>&1); rc=$?
  if [ "$rc" = "$code" ] && [ "$got" = "$want" ]; then passed=$((passed + 1))
  else failed=$((failed + 1)); printf 'FAIL %s: exit %s, output:\n%s\n' "$name" "$rc" "$got"; fi
}
check "no arguments run the script" 0 ""
check "-VR in any case" 1 "[-VR]" -vR
check "-BackgroundTest" 1 "[-BackgroundTest]" -BackgroundTest
check "-BackgroundTest in another case is forwarded" 1 "[-backgroundtest]" -backgroundtest
check "other arguments are quoted one by one" 4 '[a\"b]
[C:\dir\]
[two words]
[]' 'a\"b' 'C:\dir\' 'two words' ''
PATH=/usr/bin:/bin check "-BackgroundTest shows no box when cmd.exe is missing" 1 "" -BackgroundTest
rm "$folder/FlightSimRuntime.exe"
FLIGHTSIM_LAUNCH_CHECK=1 check "start failure returns 1" 1 "" -x
rm -r "$folder"
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
