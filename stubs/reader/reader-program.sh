#!/bin/sh
# Stand-in for the hand-held readers' programs that SyncWithReader starts: "HHR Manager.exe" (barcode and EID
# readers) and tagieReadP.exe (Tagie). Copy this file into the reader folder under the name the program calls.
# "-g FILE" writes the reader's records (FILE and "FILE log.csv") from the folder reader-data/ beside it, as the
# person running it keeps them; "-s APPFILE [DOWNFILE]" loads the application and the list from JaldeZo, appending
# them to reader-loaded.log; tagieReadP.exe writes tagieRead.csv from reader-data/.
dir=$(cd "$(dirname "$0")" && pwd)
name=$(basename "$0")
data="$dir/reader-data"
echo "$name $*" >> "$dir/reader-calls.log"

export_file() {
  if [ -f "$data/$2" ]; then cp "$data/$2" "$1.part"; else : > "$1.part"; fi
  mv "$1.part" "$1"
}

case "$name" in
  "HHR Manager.exe")
    if [ "$1" = -g ]; then
      export_file "${2%.csv} log.csv" "tableUpload log.csv"
      export_file "$2" tableUpload.csv
    elif [ "$1" = -s ]; then
      { echo "== application $2"; [ -n "$3" ] && [ -f "$3" ] && cat "$3"; } >> "$dir/reader-loaded.log"
    fi ;;
  tagieReadP.exe) export_file "$dir/tagieRead.csv" tagieRead.csv ;;
  *) echo "unknown reader program $name" >&2; exit 1 ;;
esac
