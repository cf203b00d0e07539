#!/bin/bash
# Builds when needed and starts PersianBlue under Mono: ./run.sh [file-or-folder]
# A stand-in phone (stubs/ObexDevice) is in range while it runs, saving what it receives into
# $OBEX_INBOX (~/ObexInbox); $OBEX_PORT (9650) is the loopback port it listens on.
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=$here/PersianBlue/bin/Debug/net48
device=$here/stubs/ObexDevice/bin/Debug/net48/ObexDevice.exe
dotnet build -nologo -v q "$here/PersianBlue/PersianBlue.csproj" > /dev/null
dotnet build -nologo -v q "$here/stubs/ObexDevice/ObexDevice.csproj" > /dev/null
# The install folder, recorded as the Windows Mobile installer records it.
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\Software\\Apps\\Belberel PersianBlue\", \"InstallDir\", \"$out\");"
port=${OBEX_PORT:-9650}
mono "$device" "$port" "${OBEX_INBOX:-$HOME/ObexInbox}" &
trap "kill $!" EXIT
export BLUETOOTH_DEVICES="Phone,00:11:22:33:44:55,$port"
MONO_IOMAP=all mono "$out/PersianBlue.exe" "$@"
