#!/bin/bash
# Starts the Jalrivio program from the build tree (build it first with ./test.sh or dotnet build).
# It plays the installer's part first: the default data root ($XDG_DATA_HOME/Jalrivio or
# ~/.local/share/Jalrivio, which the program takes while the registry names no other DataDir) is
# made from the shipped files when it is missing, and the registry key
# HKCU\Software\Microsoft\Windows\CurrentVersion\Run that every Windows has is created.
# Arguments go on to the program: /autorun starts it hidden.
set -e
root="$(cd "$(dirname "$0")" && pwd)/build"
data="${XDG_DATA_HOME:-$HOME/.local/share}/Jalrivio"
if [ ! -d "$data" ]; then
    mkdir -p "$data/conf" "$data/AppData"
    cp "$root/conf/Jalrivio.client.xml" "$data/conf/"
    cp -r "$root/ext" "$data/"
fi
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
cd "$root/bin"
exec mono Jalrivio.exe "$@"
