/*
 * Holds the template truck and trailer builders and one list of complex builders, with the
 * standard builders kept ahead of the custom ones. Adding a builder gives it the lowest free Id,
 * counting from 1 for standard builders and from 100 for custom ones. Replacing and deleting keep
 * the same order, and deleting a custom builder also removes its vehicles through the
 * ComplexBuilderFactory. Two managers are equal when the three lists match by count and by
 * same-named builders.
 */
using Autotrack.Models.Standards;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.Models.VehicleModels;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Runtime;
using MyExceptions;
using System.Windows;

namespace Autotrack.Models;

[Serializable]
public class BuilderManager
{
	private List<TruckBuilderBase> templateTrucks {get;} = new List<TruckBuilderBase>();
	private List<TrailerBuilderBase> templateTrailers {get;} = new List<TrailerBuilderBase>();
	private List<ComplexBuilder> customBuilders {get;} = new List<ComplexBuilder>();
	private object nameAssigningLock = new object();
	public IEnumerable<TruckBuilderBase> TemplateTrucks=>templateTrucks;
	public IEnumerable<TrailerBuilderBase> TemplateTrailers=>templateTrailers;
	public IEnumerable<ComplexBuilder> CustomBuilders=>customBuilders;


	public ComplexBuilder GetComplexBuilder(int id) => customBuilders.First(x=>x.Id==id);

	/// <summary>
	/// Gives the lowest unused Id at or above the start of the range. For example, if Ids 100 and
	/// 101 are taken, a custom builder gets 102.
	/// </summary>
	int getComplexId(bool isStandard) {
		var start = isStandard?1:100;
		while (customBuilders.Any(x=>x.Id==start)) start++;
		return start;
	}
	public void AddComplexBuilder(ComplexBuilder builder) {
		lock(nameAssigningLock) {
			int id = getComplexId(builder.IsStandardVehicle);
			builder.Id = id;
			// Standard builders sit at the front, so inserting at their count puts a standard
			// builder after the last standard one and a custom builder before every existing
			// custom one.
			int index = customBuilders.Count(x=>x.IsStandardVehicle);			
			customBuilders.Insert(index, builder);
		}
	}

	public ComplexBuilder Duplicate(ComplexBuilder builder) {
		var newBuilder = (ComplexBuilder)builder.DeepClone();
		// The clone is marked custom, so it takes an Id from 100 upward and can be deleted.
		newBuilder.Standard = Standards.StandardVersion.NotStandard;
		newBuilder.IsStandardVehicle = false;
		AddComplexBuilder(newBuilder);
		return newBuilder;
	}

	public void ReplaceComplex(ComplexBuilder builder) {
		// The match is by name, and the new builder takes the old one's position in the list.
		int index = customBuilders.FindIndex(x=>x.Name==builder.Name);
		// The Id is chosen while the old builder is still in the list, so the new builder can't
		// reuse the old one's Id.
		builder.Id = getComplexId(builder.IsStandardVehicle);
		
		if (index>=0) {
			// A custom predecessor goes through Delete, which also removes its vehicles, while a
			// standard one is simply dropped.
			if (customBuilders[index].IsStandardVehicle) customBuilders.RemoveAt(index);
			else Delete(customBuilders[index]);
			customBuilders.Insert(index, builder);
		} else {
			if (builder.IsStandardVehicle) {
				int standardCount = customBuilders.Count(x=>x.IsStandardVehicle);
				customBuilders.Insert(standardCount, builder);
			} else {
				customBuilders.Add(builder);
			}
		}
	}

	public void Delete(ComplexBuilder builder) {
		if (builder.IsStandardVehicle) throw new MyExceptions.NotSupportedException($"Standard vehicle \"{builder.Name}\" can't be deleted!", null);

		var factory = myPlugin.DI.Get<ComplexBuilderFactory>();
		var vehs = factory.GetBuilderVehicles(builder);
		if (vehs != null) {
			foreach (var veh in vehs) {
				factory.DeleteComplexVehicle(veh);
			}
		}
		customBuilders.Remove(builder);
	}

	public void ResetToDefaults(bool reloadTemplates, bool reloadCustom) {
		// Each loader fills either a live list or a new list that is then dropped, so only the
		// chosen kinds are reloaded. The Standard2001 templates load after Standard2020, and
		// Standard2001 complex builders are never loaded here.
		Standard2020.LoadStandard(
			reloadTemplates? templateTrucks: new List<TruckBuilderBase>()
			, reloadTemplates? templateTrailers: new List<TrailerBuilderBase>()
			, reloadCustom? customBuilders: new List<ComplexBuilder>());
		LoadStandard2001(reloadTemplates, false);
	}

	public void LoadStandard2001(bool loadTemplates, bool loadCustom) {
		Standard2001.LoadStandard(loadTemplates? templateTrucks: new List<TruckBuilderBase>()
			, loadTemplates? templateTrailers: new List<TrailerBuilderBase>()
			, loadCustom? customBuilders: new List<ComplexBuilder>());
	}

	public override bool Equals(object? obj)
	{
		var mgr = obj as BuilderManager;
		if (mgr == null) return false;

		if (this.templateTrailers.Count!=mgr.templateTrailers.Count) return false;
		if (this.templateTrucks.Count!=mgr.templateTrucks.Count) return false;
		if (this.customBuilders.Count!=mgr.customBuilders.Count) return false;
		
		if (!eg(this.templateTrailers, mgr.templateTrailers, (a,b)=>a.Name==b.Name)) return false;
		if (!eg(this.templateTrucks, mgr.templateTrucks, (a,b)=>a.Name==b.Name)) return false;
		if (!eg(this.customBuilders, mgr.customBuilders, (a,b)=>a.Name==b.Name)) return false;
		return true;
	}

	/// <summary>
	/// For each item of list1, takes the first same-named item of list2 and requires Equals to hold
	/// with it; a missing match gives null and the check fails. Only list1 is walked, so Equals
	/// checks the counts first.
	/// </summary>
	internal static bool eg<T>(IEnumerable<T> list1, IEnumerable<T> list2, Func<T,T,bool> equalName) where T:class {
		foreach (var item in list1) {
			var match = list2.FirstOrDefault(x=>equalName.Invoke(item, x));
			if (!item.Equals(match)) return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		// A constant hash stays consistent with an Equals that compares list contents.
		return 0;
	}
}
