# Part of a stand-in for the UnmixEngine native engine, which the project does not hold: it does
# no source separation and plays no sound. Written to the UnmixEngine ABI contract described in
# the README. This toolchain file cross-compiles it for x64 Windows with MinGW-w64, e.g.
#   cmake -S stubs/UnmixEngine -B build/engine -DCMAKE_TOOLCHAIN_FILE=$PWD/stubs/UnmixEngine/mingw-w64-x86_64.cmake
set(CMAKE_SYSTEM_NAME Windows)
set(CMAKE_SYSTEM_PROCESSOR x86_64)

set(MINGW_PREFIX x86_64-w64-mingw32)
set(CMAKE_C_COMPILER ${MINGW_PREFIX}-gcc)
set(CMAKE_CXX_COMPILER ${MINGW_PREFIX}-g++)
set(CMAKE_RC_COMPILER ${MINGW_PREFIX}-windres)

set(CMAKE_FIND_ROOT_PATH /usr/${MINGW_PREFIX})
set(CMAKE_FIND_ROOT_PATH_MODE_PROGRAM NEVER)
set(CMAKE_FIND_ROOT_PATH_MODE_LIBRARY ONLY)
set(CMAKE_FIND_ROOT_PATH_MODE_INCLUDE ONLY)
set(CMAKE_FIND_ROOT_PATH_MODE_PACKAGE ONLY)
