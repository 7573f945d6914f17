#!/usr/bin/env bash
# Stand-in for a desktop with two monitors: Xvfb on a free display, Xephyr inside it with two
# Xinerama screens (1024x768 at 0,0, the primary, and 800x600 at 1024,0), then COMMAND runs on
# Xephyr's display. Both servers are stopped afterwards; the exit code is the command's.
# Usage: stubs/two-screens.sh COMMAND [ARGS...]
set -u

free_display() {
    local n=$1
    while [ -e "/tmp/.X$n-lock" ] || [ -e "/tmp/.X11-unix/X$n" ]; do
        n=$((n + 1))
    done
    echo "$n"
}

wait_for() {
    for _ in $(seq 100); do
        [ -e "/tmp/.X11-unix/X$1" ] && return 0
        sleep 0.1
    done
    echo "two-screens: display :$1 did not start" >&2
    return 1
}

outer=$(free_display 90)
Xvfb ":$outer" -screen 0 1920x1080x24 -nolisten tcp >/dev/null 2>&1 &
outer_pid=$!
wait_for "$outer" || { kill "$outer_pid" 2>/dev/null; exit 1; }

inner=$(free_display $((outer + 1)))
DISPLAY=":$outer" Xephyr ":$inner" +xinerama -screen 1024x768+0+0 -screen 800x600+1024+0 -nolisten tcp >/dev/null 2>&1 &
inner_pid=$!
wait_for "$inner" || { kill "$inner_pid" "$outer_pid" 2>/dev/null; exit 1; }

DISPLAY=":$inner" "$@"
code=$?

kill "$inner_pid" 2>/dev/null
wait "$inner_pid" 2>/dev/null
kill "$outer_pid" 2>/dev/null
wait "$outer_pid" 2>/dev/null
exit "$code"
