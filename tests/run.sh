#!/usr/bin/env bash
# Builds All.sln, then runs every test project of All.sln under tests/: net48 ones on Mono with the xunit
# console runner under Xvfb, the others with `dotnet test`. Lists the failed tests, then ends with "N passed, N failed".
set -uo pipefail
# One X server for the whole run (a server per suite can race for a display number).
[[ -n "${DISPLAY:-}" ]] || exec xvfb-run -a bash "$(readlink -f "$0")" "$@"
cd "$(dirname "$0")/.."
dotnet build All.sln -nologo -v:q -m:4 || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
# Mono's file dialog reopens the folder an earlier run remembered (~/.mono/mwf_config) and hangs when that
# folder is gone; each run starts without it, as on a new machine.
rm -f ~/.mono/mwf_config
# On a native crash Mono starts gdb on itself; a gdb that doesn't end holds the log's pipe open past the
# suite's timeout, so the run never ends. The crash report is printed without it.
export MONO_DEBUG=no-gdb-backtrace
results=$(mktemp -d)
status=0
for proj in $(dotnet sln All.sln list | grep '^tests/.*\.csproj$'); do
  name=$(basename "$proj" .csproj)
  dir=$(dirname "$proj")
  tfm=$(sed -n 's:.*<TargetFramework>\(.*\)</TargetFramework>.*:\1:p' "$proj")
  tfm=${tfm:-net48}
  echo "== $name ($tfm)"
  if [[ $tfm == net4* ]]; then
    # Mono can hang while unloading the test domain after the run, or abort in native code (in libgdiplus),
    # leaving no result file, and a suite can find the X server not answering; such a run goes once more.
    for try in 1 2; do
      (cd "$dir/bin/Debug/$tfm" && timeout 300 mono "$runner" "$name.dll" -noshadow -parallel none \
        -xml "$results/$name.xml") 2>&1 | tee "$results/$name.log"
      rc=${PIPESTATUS[0]}
      [[ $try == 1 ]] || break
      if grep -q "Could not open display" "$results/$name.log"; then
        echo "== $name found no X display; running it again"; sleep 5
      elif [[ $rc != 0 && ! -s "$results/$name.xml" ]]; then
        echo "== $name ended ($rc) without results; running it again"
      else
        break
      fi
    done
    rm -f "$results/$name.log"
    [[ $rc == 0 ]] || status=1
  else
    timeout 900 dotnet test "$proj" --no-build -nologo -v:q \
      --logger "trx;LogFileName=$results/$name.trx" || status=1
  fi
done
python3 - "$results" <<'PY'
import glob, re, sys
p = f = 0
for x in glob.glob(sys.argv[1] + '/*'):
    t = open(x, encoding='utf-8', errors='replace').read()
    if x.endswith('.xml'):
        for a in re.finditer(r'<assembly [^>]*', t):
            p += int(re.search(r'passed="(\d+)"', a.group()).group(1))
            f += int(re.search(r'failed="(\d+)"', a.group()).group(1))
        for m in re.finditer(r'<test name="([^"]*)"[^>]*result="Fail"', t):
            print("FAILED:", m.group(1))
    else:
        c = re.search(r'<Counters [^>]*', t).group()
        p += int(re.search(r'passed="(\d+)"', c).group(1))
        f += int(re.search(r'failed="(\d+)"', c).group(1))
        for m in re.finditer(r'<UnitTestResult [^>]*testName="([^"]*)"[^>]*outcome="Failed"', t):
            print("FAILED:", m.group(1))
print(f"{p} passed, {f} failed")
PY
exit $status
