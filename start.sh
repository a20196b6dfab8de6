#!/usr/bin/env bash
# Startet den Update-Server-Ersatz, dann das Programm aus seinem eigenen Ordner; beendet danach den Ersatz.
cd "$(dirname "$0")"
mkdir -p ~/Desktop # unter Windows immer vorhanden
python3 stubs/updateserver.py 8080 &
trap "kill $!" EXIT
cd src/bin/Debug/net48
MONO_IOMAP=all http_proxy=http://127.0.0.1:8080 mono "SpielzeitManager v.3.0.0 (beta3).exe"
