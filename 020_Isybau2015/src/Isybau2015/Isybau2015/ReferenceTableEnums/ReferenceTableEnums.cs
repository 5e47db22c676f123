/*
 * Reference-table enums for object kind, drainage type, material, status, profiles, node and pipe
 * types, and geo-object and point attributes, with every member pinned to an explicit integer. The
 * explicit numbers decide what a cast between int and enum yields, so renumbering or reordering a
 * member changes how stored codes are read.
 */
using System.ComponentModel.DataAnnotations;
using System.Dynamic;

namespace Isybau2015.Isybau2015.ReferenceTableEnums
{
	/// <summary>
	/// This enum starts at 1, so 0 cast to G100_Objektart is not a named member.
	/// </summary>
	public enum G100_Objektart
	{
		Kante = 1,
		Knoten = 2
	}
	/// <summary>
	/// Zero-based and contiguous up to 10.
	/// </summary>
	public enum G101_Entwaesserungsart
	{
		KR = 0,
		KS = 1,
		KM = 2,
		KW = 3,
		DR = 4,
		DS = 5,
		DM = 6,
		GR = 7,
		GS = 8,
		GM = 9,
		GW = 10
	}

	/// <summary>
	/// Values run from 0 to 33 without gaps.
	/// </summary>
	public enum G102_Material
	{
		AZ = 0,
		B = 1,
		BS = 2,
		CNS = 3,
		EIS = 4,
		FZ = 5,
		GFK = 6,
		GG = 7,
		GGG = 8,
		KST = 9,
		MA = 10,
		OB = 11,
		P = 12,
		PC = 13,
		PCC = 14,
		PE = 15,
		PEHD = 16,
		PH = 17,
		PHB = 18,
		PP = 19,
		PVC = 20,
		PVCU = 21,
		SFB = 22,
		SPB = 23,
		SB = 24,
		ST = 25,
		STZ = 26,
		SZB = 27,
		W = 28,
		ZG = 29,
		MIX = 30,
		BOD = 31,
		RAS = 32,
		PFL = 33
	}

	public enum G105_Status
	{
		vorhanden = 0,
		geplant = 1,
		fiktiv = 2,
		ausserBetrieb = 3,
		verdammtVerfüllt = 4,
		Sonstige = 5,
		ruckgebaut = 6
	}

	public enum G200_Kantentyp
	{
		Haltung = 0,
		Leitung = 1,
		Rinne = 2,
		Gerinne = 3
	}

	public enum G205_Profilart
	{
		Kreisprofil = 0,
		Eiprofil = 1,
		Maulprofil = 2,
		Rechteckprofil_G = 3,
		Kreisprofil_D = 4,
		Rechteckprofil_O = 5,
		Eiprofil_U = 6,
		Maulprofil_U = 7,
		Trapezprofil = 8,
		Doppeltrapezprofil = 9,
		U_foermig = 10,
		Bogenfoermig = 11,
		oval = 12,
		andereProfilart = 13
	}

	public enum G300_Knotentyp
	{
		Schacht = 0,
		Anschlusspunkt = 1,
		Bauwerk = 2
	}

	public enum G305_Aufbauform
	{
		rund = 0,
		eckig = 1,
		andere = 2
	}

	/// <summary>
	/// Starts at 1 like G100, unlike most of the zero-based tables.
	/// </summary>
	public enum S102_Sanierungsumfang
	{
		Gesamte = 1,
		Partiell = 2,
		Punktuell = 3,
		PunktuellMuffe = 4,
		PunktuellAbzweigStutzen = 5
	}

	/// <summary>
	/// Repeats G205_Profilart's values 0–13 under the same names and adds R, E and Z as 14–16, so a
	/// G205 value converts to S104 by its number.
	/// </summary>
	public enum S104_Profiltyp
	{
		Kreisprofil = 0,
		Eiprofil = 1,
		Maulprofil = 2,
		Rechteckprofil_G = 3,
		Kreisprofil_D = 4,
		Rechteckprofil_O = 5,
		Eiprofil_U = 6,
		Maulprofil_U = 7,
		Trapezprofil = 8,
		Doppeltrapezprofil = 9,
		U_foermig = 10,
		Bogenfoermig = 11,
		oval = 12,
		andereProfilart = 13,
		R = 14,
		E = 15,
		Z = 16
	}

	/// <summary>
	/// U100 numbers Haltung 0 and Leitung 1, while U103 below starts at 1, so the same name maps to
	/// different integers across these tables.
	/// </summary>
	public enum U100_Rohrleitungstyp
	{
		Haltung = 0,
		Leitung = 1
	}

	public enum U103_Anlagentyp
	{
		Haltung = 1,
		Anschlussleitung = 2,
		Schacht = 3,
		Bauwerk = 4
	}

	/// <summary>
	/// Numbered from 1 to 42 without gaps.
	/// </summary>
	public enum V101_GeoObjektart
	{
		SchachtRund = 1,
		SchachtEckig = 2,
		Sonderschacht = 3,
		Haltung = 4,
		Leitung = 5,
		Drainageleitung = 6,
		Druckleitung = 7,
		Anschlusspunkt = 8,
		AnschlusspunktAllgemein = 9,
		Gebaudeanschluss = 10,
		Regenfallrohr = 11,
		AnschlusspunktStrassenablauf = 12,
		ZuAblaufEntwasserungsrinne = 13,
		SonderbauwerkSpeichereinrichtung = 14,
		SonderbauwerkTrennundAufbereitungsanlage = 15,
		SonderbauwerkKlaranlage = 16,
		SonderbauwerkAuslaufbauwerk = 17,
		SonderbauwerkPumpe = 18,
		SonderbauwerkWehrUndUberlauf = 19,
		SonderbauwerkDrossel = 20,
		SonderbauwerkSchieber = 21,
		AbsperrschieberDruckleitung = 22,
		Versickerungsflache = 23,
		VersickerungsanlageMitOberirdischerSpeicherung = 24,
		Versickerungsteich = 25,
		VersickerungsanlageMitUnterirdischerSpeicherung = 26,
		Versickerungsrohr = 27,
		Versickerungsschacht = 28,
		ZisterneRegenwassernutzungsanlage = 29,
		Entwasserungsrinne = 30,
		BreitflachigerZuOderUberlaufRegenwasser = 31,
		Gerinne = 32,
		ZuAblaufVersickerungsanlage = 33,
		RohrendeVerschlossen = 34,
		EntwasserungspunktImGebaude = 35,
		Bodenabblauf = 36,
		ZulaufGerinne = 37,
		DranageAnfang = 38,
		Gerinnepunkt = 39,
		SonderbauwerkPumpwerk = 40,
		SonderbauwerkRechen = 41,
		SonderbauwerkSieb = 42
	}

	/// <summary>
	/// Zero-based, from 0 to 26.
	/// </summary>
	public enum V106_PunktattributAbwasser
	{
		DMP = 0,
		SMP = 1,
		RAP = 2,
		LHP = 3,
		AP = 4,
		NN = 5,
		ER = 6,
		GA = 7,
		RR = 8,
		SE = 9,
		SBD = 10,
		SBW = 11,
		KOP = 12,
		FLP = 13,
		ZLK = 14,
		KP = 15,
		HP = 16,
		GOK = 17,
		KMP = 18,
		PAU = 19,
		AV = 20,
		RV = 21,
		EG = 22,
		BA = 23,
		ZG = 24,
		DR = 25,
		GP = 26
	}
}
