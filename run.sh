#!/usr/bin/env bash
# ./run.sh test     builds everything and runs all tests under Xvfb with Mono
# ./run.sh example  builds everything and starts the example (on $DISPLAY, else under Xvfb)
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
# Mono keeps the registry in files: the overlay plugins are registered here, not under /etc.
export MONO_REGISTRY_PATH="$root/build/registry"
packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"

build() {
  dotnet build "$root" -nologo -v q
  mono stubs/OverlayPluginSetup/bin/Debug/net48/OverlayPluginSetup.exe
}

case "${1:-}" in
  test)
    build
    rm -f results.xml
    status=0
    xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
      tests/Evtetix.Cvb.Forms.Tests/bin/Debug/net48/Evtetix.Cvb.Forms.Tests.dll -noshadow -xml results.xml || status=$?
    python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("results.xml").getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
    exit $status
    ;;
  example)
    shift
    build
    exe=example/bin/Debug/net48/Example.exe
    if [ -n "${DISPLAY:-}" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" "$@"; fi
    ;;
  *)
    echo "usage: $0 test | example [image files...]" >&2
    exit 2
    ;;
esac
