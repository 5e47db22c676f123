/*
 * Keeps a temporary vehicle, its path tracker and outline calculator, and the ids of its two
 * outline entities in one document.
 */
using Autotrack.Models;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.PathTracking;
using Autotrack.Models.VehicleModels;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace Autotrack.Runners.MouseFollowRunners;

public class TemporaryVehicleData
{
    public ComplexVehicle? Vehicle {get;set;}
    public PathTrackerBase? Path {get;set;}
    public OutlineCalculator? Outline {get;set;}    
    public ObjectId Left {get;set;} = ObjectId.Null;
    public ObjectId Right {get;set;} = ObjectId.Null;
	public Document document;
    
    public TemporaryVehicleData(Document document) {
    	this.document = document;
    }
	/// <summary>
	/// Path must be non-null here. Erasing the outlines is handed to the ThreadManager's
	/// RunOnUiThread, and then Left and Right are set to ObjectId.Null.
	/// </summary>
	public void Dispose(Autotrack.Models.ThreadManager t) {
		Path.Dispose();
		void eraseOutlines() => document.Erase(Left, Right);
		t.RunOnUiThread(eraseOutlines);
		Left = ObjectId.Null;
		Right = ObjectId.Null;
	}
}
