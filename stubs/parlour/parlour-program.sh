#!/bin/sh
# Stand-in for the parlour vendors' data-exchange programs that SyncWithParlour starts: taupro2.exe (Lely, Insentec,
# Needap, Fullwood), bmi.exe (Boumatic), Iso32.exe (DeLaval Alpro), DPDataExchange.exe (Westfalia), Manager.exe and
# Manal.exe (Dairymaster). Copy this file into the parlour folder under the name the program calls. It reads the file
# JaldeZo wrote for the parlour (appending it to parlour-imported.log) and writes the parlour's export file from the
# records the person running it keeps in the folder parlour-data/ beside it (an empty export when there are none).
dir=$(cd "$(dirname "$0")" && pwd)
name=$(basename "$0")
data="$dir/parlour-data"
echo "$name $*" >> "$dir/parlour-calls.log"

import() {
  [ -f "$1" ] && { echo "== $name imported $1"; cat "$1"; } >> "$dir/parlour-imported.log"
}
export_file() {
  if [ -f "$data/$2" ]; then cp "$data/$2" "$1.part"; else : > "$1.part"; fi
  mv "$1.part" "$1"
}
unwin() {
  # a Windows path as the program writes it: backslashes, and any case
  p=$(printf '%s' "$1" | tr '\\' '/' | sed 's#//*#/#g')
  [ -f "$p" ] || p=$(find "$(dirname "$p")" -maxdepth 1 -iname "$(basename "$p")" 2>/dev/null | head -1)
  printf '%s' "$p"
}

case "$name" in
  taupro2.exe) import "$dir/tau_ms.2"; export_file "$dir/tau_prc.2" tau_prc.2 ;;
  bmi.exe) import "$dir/bmi_ms.2"; export_file "$dir/bmi_prc.2" bmi_prc.2 ;;
  Iso32.exe)
    while [ $# -gt 0 ]; do
      case "$1" in -f) in=$(unwin "$2") ;; -o) out=$(printf '%s' "$2" | tr '\\' '/') ;; -l) log=$(printf '%s' "$2" | tr '\\' '/') ;; esac
      shift
    done
    import "$in"; export_file "$out" IsoOut.txt; echo "$name done" > "$log" ;;
  DPDataExchange.exe) import "$1"; export_file "$2" FWOutfile.txt ;;
  Manager.exe)
    if [ "$1" = CSVEXPORT ]; then
      out=$(printf '%s' "$2" | tr '\\' '/')
      for f in vet.csv profile.csv milking.csv; do export_file "$out/$f" "$f"; done
    else
      import "$(unwin "$4")"
    fi ;;
  Manal.exe) export_file "${TEMP:-/tmp}/DM_MooMonitor.txt" DM_MooMonitor.txt ;;
  *) echo "unknown parlour program $name" >&2; exit 1 ;;
esac
