/*
 * Carries the non-standard complex builders out of a BuilderManager and back into one, and each
 * builder is re-added through AddComplexBuilder so it gets a new Id.
 */
using Autotrack.Models.Standards;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;

namespace Autotrack.Models;

[Serializable]
public class BuilderForExport
{
	public IEnumerable<ComplexBuilder> Complex {get;set;}

	public void LoadFrom(BuilderManager mgr) {
		Complex = mgr.CustomBuilders.Where(x=>!x.IsStandardVehicle).ToList();
	}

	public void AddTo(BuilderManager mgr) {
		foreach (var item in this.Complex) {
			mgr.AddComplexBuilder(item);
		}
	}

}
