#!/usr/bin/env bash
# One command for everything: installs what is missing, builds all parts (native stand-ins
# included) and then runs the tests (`bash run.sh test`) or the example (`bash run.sh example`).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

# Mono and libgdiplus from Debian's packages; gcc builds the native stand-ins.
if ! command -v mono >/dev/null || ! command -v gcc >/dev/null || [ ! -e /usr/lib/libgdiplus.so ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel libgdiplus gcc >/dev/null
fi

# Native stand-ins (stubs/native/*.c), one shared library each.
mkdir -p build/native
for src in stubs/native/*.c; do
    [ -e "$src" ] || continue
    name=$(basename "$src" .c)
    gcc -shared -fPIC -O2 -o "build/native/lib$name.so" "$src" $(sed -n 's|^// link: ||p' "$src")
done

case "${1:-test}" in
    test)
        dotnet build Tests/Tests.csproj -nologo -v q
        runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
        set +e
        mono "$runner" Tests/bin/Debug/net48/Tests.dll -noshadow -parallel none -maxthreads 1 | tee build/test.log
        rc=${PIPESTATUS[0]}
        set -e
        sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' build/test.log |
            awk '{ printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4 }'
        exit $rc
        ;;
    example)
        dotnet build Example/Example.csproj -nologo -v q
        mono Example/bin/Debug/net48/Example.exe build/example
        ;;
esac
