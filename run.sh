#!/bin/sh
# Builds the program if needed, puts the starter data where the program looks for it (only what
# is not there yet) and starts it under Mono on $DISPLAY.
#   ./run.sh                                            on a desktop
#   xvfb-run -a -s "-screen 0 1280x1024x24" ./run.sh    without one
# Arguments are passed to the program (SearchUSB, noCheck).
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
BIN="$ROOT/003_SyriRix/bin/Debug"
EXE="$BIN/SyriRix.exe"

# Under Mono CommonApplicationData is /usr/share: myConstants.folderDataRoot.
DATA=/usr/share/Brimerel/LabWriter
# The images folder is %ProgramFiles(x86)%\Brimerel\LabWriter\Images\ (myConstants.folderImages).
PROGRAMFILES="${PROGRAMFILES:-/opt}"
IMAGES="$PROGRAMFILES/Brimerel/LabWriter/Images"

SUDO=
if [ "$(id -u)" != 0 ]; then SUDO=sudo; fi

# 1. Build when the program is missing or a source is newer than it.
if [ ! -f "$EXE" ] || [ -n "$(find "$ROOT" -path "$ROOT/tests" -prune -o \( -name '*.cs' -o -name '*.resx' -o -name '*.csproj' \) -newer "$EXE" -print | grep -v '/obj/' | head -1)" ]; then
	dotnet build "$ROOT/003_SyriRix/SyriRix.csproj"
fi

# 2. The dongle stand-in library (DllImport dpwin32.dll); the licence check stays in force.
if [ ! -f "$ROOT/stubs/dpwin32/libdpwin32.so" ]; then
	gcc -shared -fPIC -o "$ROOT/stubs/dpwin32/libdpwin32.so" "$ROOT"/stubs/dpwin32/*.c
fi

# 3. Starter configuration and the Access database the View/Archive screens read.
if [ ! -f "$DATA/Config/moniterInfo.xml" ]; then
	$SUDO mkdir -p "$DATA/Config"
	$SUDO cp "$ROOT"/data/Config/*.xml "$DATA/Config/"
fi
if [ ! -f "$DATA/LabWriter.mdb" ]; then
	# Made by the program's own code, as the account wizard does: the <connection> elements of
	# moniterInfo.xml name the database, ConnectionInfoAccess.CreateDatabase makes the file,
	# AccessDB.CreateTable each table and tableData.AddItem etc. the column of each item of
	# items.xml from id 13, as Account.CreateNewLocalAccount does. (The C# shell reads one
	# statement per line.)
	$SUDO env MONO_IOMAP=all csharp -r:"$BIN/Common.dll" -r:"$BIN/CommonDB.dll" -r:"$BIN/newDB.dll" -r:"$BIN/ObjectCollections.dll" <<'EOF'
ObjectCollections.myObjectBase.LoadLocalInfo();
bool ok = ((newDB.ConnectionInfoAccess)newDB.ConnectionInfo.connectionSystem).CreateDatabase() && newDB.tableConfig.CreateTable() && new newDB.tableInfo().CreateTable() && new newDB.tableData().CreateTable() && new newDB.tableFullData().CreateTable() && new newDB.tableArchive().CreateTable() && new newDB.tableArchiveConfig().CreateTable();
ObjectCollections.Item.LoadAll();
foreach (ObjectCollections.Item item in ObjectCollections.Item.list) if (ok && item.id >= 13) ok = new newDB.tableData().AddItem(item.id) && new newDB.tableFullData().AddItem(item.id) && new newDB.tableArchive().AddItem(item.id) && new newDB.tableArchiveConfig().AddItem(item.id);
if (!ok) { System.Console.Error.WriteLine("Could not create the database."); System.Environment.Exit(1); }
EOF
fi

# 4. Placeholder images.
if [ ! -d "$IMAGES" ]; then
	$SUDO mkdir -p "$IMAGES"
	$SUDO cp "$ROOT"/data/Images/* "$IMAGES/"
fi

# 5. Start.
cd "$BIN"
exec env MONO_IOMAP=all FONTCONFIG_FILE="${FONTCONFIG_FILE:-$ROOT/data/fonts.conf}" "ProgramFiles(x86)=$PROGRAMFILES" LD_LIBRARY_PATH="$ROOT/stubs/dpwin32${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" mono "$EXE" "$@"
