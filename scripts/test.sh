#!/usr/bin/env bash
# Installs what is missing, builds, starts the database stand-in and the web host, runs all
# tests, and stops what it started.
source "$(dirname "$0")/services.sh"
prepare || exit 1
trap services_down EXIT
services_up || exit 1
dotnet test "$ROOT/tests/SiteTests/SiteTests.csproj" -nologo
