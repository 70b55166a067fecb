#!/usr/bin/env bash
# Starts the wizard with the stand-ins from stubs/: builds it, prepares its folder (the working
# directory) as shared/PLAN.md says, points its settings at this machine, plugs in the router
# stand-in, and runs the flow named by $1 (an EntryPoint), answering its questions from standard
# input (see start/Program.cs). The air is stubs/air.txt unless WLAN_AIR_FILE names another file;
# the words of ROUTER_ARGS go to the router stand-in (e.g. ROUTER_ARGS='--password secret').
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
make -C "$root/stubs" -s
dotnet build "$root/start/Start.csproj" -nologo -v q -clp:NoSummary >&2
cd "$root/start/bin/Debug/net48"
mkdir -p "C:/ProgramData/Sony Corporation/PELVOVAN Easy Connect" c:/windows/system32
cp "$root/stubs/wscript" c:/windows/system32/wscript
cp "$root/stubs/wscript" 'c:\windows\system32\wscript'
python3 - <<'PY'
# The wizard's settings in Mono's registry: the ping and SSDP targets on this machine.
import os, xml.etree.ElementTree as ET
folder = os.path.expanduser('~/.mono/registry/CurrentUser/software/sony corporation/vwlasu')
os.makedirs(folder, exist_ok=True)
path = os.path.join(folder, 'values.xml')
root = ET.parse(path).getroot() if os.path.exists(path) else ET.Element('values')
for name in ('PingHost', 'SSDPAddress'):
    for old in root.findall("value[@name='%s']" % name):
        root.remove(old)
    ET.SubElement(root, 'value', name=name, type='string').text = '127.0.0.1'
ET.ElementTree(root).write(path)
PY
python3 "$root/stubs/router.py" ${ROUTER_ARGS:-} > /dev/null &
router=$!
trap 'kill $router 2> /dev/null || true' EXIT
export MONO_IOMAP=all LD_LIBRARY_PATH="$root/stubs/lib" PATH="$root/stubs/bin:$PATH"
mono Wizard.exe "$@"
