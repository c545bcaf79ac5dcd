#!/usr/bin/env bash
# Builds the native stand-ins under stubs/ (each folder with a Makefile), then every project of Program.sln.
# "./build.sh test" then runs every test of the solution.
set -euo pipefail
cd "$(dirname "$0")"
for makefile in stubs/*/Makefile; do
    [ -e "$makefile" ] && make -s -C "$(dirname "$makefile")"
done
dotnet build Program.sln -nologo -v q
if [ "${1:-}" = test ]; then
    dotnet test Program.sln -nologo --no-build
fi
