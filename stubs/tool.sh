#!/bin/sh
# Stand-in for the product's other programs that PE starts (PDFToolbox.exe, PDFelement.exe,
# PECaptureTool, PENotify.exe, PEToolDeployment.exe), which are not in these sources. Copied under
# each of those names, it appends its own name and each argument, one per line, to the file that
# TOOL_STUB_RECORD names, waits TOOL_STUB_SLEEP seconds when set, and exits with TOOL_STUB_EXIT
# (0 when unset).
{
    basename "$0"
    for argument in "$@"; do
        printf '%s\n' "$argument"
    done
} >> "${TOOL_STUB_RECORD:-/dev/null}"
if [ -n "$TOOL_STUB_SLEEP" ]; then
    sleep "$TOOL_STUB_SLEEP"
fi
exit "${TOOL_STUB_EXIT:-0}"
