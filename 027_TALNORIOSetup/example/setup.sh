#!/bin/sh
# Runs the setup's registration step as the setup program does: C123Install finds a BricsCAD V26
# registered by hand in Mono's registry files under DIR and installs into it; with "uninstall",
# C123UnInstall removes the shortcuts. Needs xvfb-run, Mono's csharp and the built dll; writes
# /TALNORIO Blöcke and /TALNORIO ingenieursoftware (Mono has no CommonProgramFiles/Programs folder).
# Usage: sh 027_TALNORIOSetup/example/setup.sh DIR [uninstall]
D=$(realpath -m "$1"); DLL=$(dirname "$(realpath "$0")")/../bin/Debug/net48/TALNORIOSetup.dll
reg() { mkdir -p "$1" && printf '<values>\n<value name="%s" type="string">%s</value>\n</values>\n' "$2" "$3" > "$1/values.xml"; }
if [ "$2" != uninstall ]; then
  # Mono keeps key names in lower case; the link gives the product key its name V26x64 back.
  reg "$D/hklm/LocalMachine/software/bricsys/bricscad/v26x64/en_us" InstallDir "$D/BricsCAD V26"
  ln -sfn v26x64 "$D/hklm/LocalMachine/software/bricsys/bricscad/V26x64"
  reg "$D/.mono/registry/CurrentUser/software/talnorio" LocationDir "$D/TALNORIO/"
  mkdir -p "$D/TALNORIO/Support" "$D/BricsCAD V26" "$D/Desktop" "/TALNORIO Blöcke"
  echo '***MENUGROUP=TALNORIO <!--<INSTDIR>-->/Support' > "$D/TALNORIO/Support/_talnorio.mns_"
  echo '<Path><!--<INSTDIR>-->/Support</Path>' > "$D/TALNORIO/Support/_talnorio.cui_"
  touch "$D/TALNORIO/TALNORIO_4.0_V26x64.brx" "/TALNORIO Blöcke/Schacht.dwg"
fi
cd "$D" && xvfb-run -a env HOME="$D" MONO_REGISTRY_PATH="$D/hklm" MONO_IOMAP=all \
  csharp -r:"$DLL" -r:System.Windows.Forms <<CS
using System.Windows.Forms; using _TALNORIO_Setup;
// The setup runs from the install folder (Application.StartupPath); csharp does not.
Constants.sInstall_ReplaceSupportPath = Constants.sInstall_ARXFilePath = "$D/TALNORIO";
Constants.sInstall_IconLocation = "$D/TALNORIO/Support/talnorio.ico"; Constants.sInstall_ReggaeIconLocation = "$D/TALNORIO/Support/reggae_win_all.ico";
// Answers the message box of the BricsCAD menu step as a user would.
var t = new Timer { Interval = 300 }; t.Tick += (s, e) => { for (int i = Application.OpenForms.Count - 1; i >= 0; i--) Application.OpenForms[i].Close(); }; t.Start();
if ("$2" == "uninstall") new C123UnInstall().Uninstall(); else System.Console.WriteLine("Execute: " + new C123Install(new FileOutput("$D/TALNORIO/install.log")).Execute());
CS
