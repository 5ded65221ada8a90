#!/usr/bin/env bash
# Starts the client with the stand-ins it needs here: the camera (stubs/camera: control, SD card,
# RTSP, P2P device, search answer, talk), and for the client the P2P library (stubs/iotc, built
# beside the exe), the sound card (stubs/DirectSound) and the file manager (stubs/explorer).
# Options after the script go to the camera stand-in. Files of the run go to run/.
set -e
cd "$(dirname "$0")"
run=$PWD/run
mkdir -p "$run/sd"
dotnet build src/Client5350.csproj -nologo -v q
exe=src/bin/Debug/net48
sed -i 's/key="SearchAddress" value="[^"]*"/key="SearchAddress" value="127.0.0.1"/' $exe/Client5350.exe.config
export MONO_IOMAP=all MONO_REGISTRY_PATH="$run/registry" PATH="$PWD/stubs/explorer:$PATH"
export EXPLORER_LOG="$run/explorer.log" DIRECTSOUND_PLAYBACK_WAV="$run/playback.wav"
export DIRECTSOUND_CAPTURE_WAV="${DIRECTSOUND_CAPTURE_WAV:-$run/mic.wav}"
python3 stubs/camera/camera.py --sd "$run/sd" --talk-wav "$run/talk.wav" \
    --uid CAMUID0000000000001A --tutk-password view123 "$@" &
camera=$!
trap 'kill $camera' EXIT
cd $exe && mono Client5350.exe
