#!/usr/bin/env bash
# Builds All.sln, then runs every test project of All.sln under tests/: net48 ones on Mono with the xunit
# console runner under Xvfb, the others with `dotnet test`. Ends with "N passed, N failed".
set -uo pipefail
# One X server for the whole run (a server per suite can race for a display number).
[[ -n "${DISPLAY:-}" ]] || exec xvfb-run -a bash "$(readlink -f "$0")" "$@"
cd "$(dirname "$0")/.."
dotnet build All.sln -nologo -v:q -m:4 || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
results=$(mktemp -d)
status=0
for proj in $(dotnet sln All.sln list | grep '^tests/.*\.csproj$'); do
  name=$(basename "$proj" .csproj)
  dir=$(dirname "$proj")
  tfm=$(sed -n 's:.*<TargetFramework>\(.*\)</TargetFramework>.*:\1:p' "$proj")
  tfm=${tfm:-net48}
  echo "== $name ($tfm)"
  if [[ $tfm == net4* ]]; then
    # Mono can hang while unloading the test domain after the run; such a run (no result file) goes once more.
    for try in 1 2; do
      (cd "$dir/bin/Debug/$tfm" && timeout 300 mono "$runner" "$name.dll" -noshadow -parallel none \
        -xml "$results/$name.xml")
      rc=$?
      [[ $rc == 124 && ! -s "$results/$name.xml" && $try == 1 ]] || break
      echo "== $name hung without results; running it again"
    done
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
    else:
        c = re.search(r'<Counters [^>]*', t).group()
        p += int(re.search(r'passed="(\d+)"', c).group(1))
        f += int(re.search(r'failed="(\d+)"', c).group(1))
print(f"{p} passed, {f} failed")
PY
exit $status
