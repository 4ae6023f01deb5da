#!/usr/bin/env bash
# Builds the Windows CE host stand-ins of stubs/ that are not .NET projects (the LD_PRELOAD path library, the CE shell,
# the window handling).
set -e
cd "$(dirname "$0")"
mkdir -p build
if [ -f cepaths.c ]; then gcc -shared -fPIC -O2 -o build/libcepaths.so cepaths.c -ldl; fi
if [ -f explorer.c ]; then gcc -O2 -o build/explorer.exe explorer.c; fi
if [ -f gwes.c ]; then gcc -O2 -o build/gwes gwes.c -lX11; fi
