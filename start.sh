#!/usr/bin/env bash
# Startet das Programm aus seinem eigenen Ordner.
cd "$(dirname "$0")/src/bin/Debug/net48"
MONO_IOMAP=all mono "SpielzeitManager v.3.0.0 (beta3).exe"
