/*
 * Carries the shaft, date, comment and photo file name that the structure manager turns into one
 * shaft inspection.
 */
namespace Isybau2015.IsybauStructure;
using System;

public class ShaftStatusData {
	public Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen Shaft { get; set; }
	public DateTime DateTime { get; set; }
	public string Comment { get; set; }
	public string PhotoFileName { get; set; }
}
