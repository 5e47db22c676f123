/*
 * Ties a boundary polyline and a hatch into one area by storing type tags, handle-based personal
 * ids and cross-links in both entities' extension dictionaries; the boundary may also store the id
 * of one attribute. Create writes all entries, while Load turns either entity back into an Area.
 * Load first checks each stored personal id against the entity's current handle, and strips
 * entries that do not match. All database work goes through the TransactionData kept in
 * Transaction, so an Area is usable only while that transaction is open. Equality and hashing use
 * the boundary's handle.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CadPlugin.HatchToolbars.Data
{
	internal class Area
	{
		public TransactionData Transaction { get; private set; }

		/// <summary>
		/// The attribute link is stored under this key, on the boundary. The hatch stores its link
		/// back to the boundary under the same key.
		/// </summary>
		public static readonly string ExtensionId = ExtensionDictionaryEntries.AreaPolylineLinkId;


		public Attribute Attribute { get; set; }

		public Polyline Boundary { get; private set; }

		public Hatch Hatch { get; private set; }

		public Entity MainEntity
		{
			get { return Boundary; } /* might be expanded, thus GetAllEntities() and this method are separate*/
		}



		/// <summary>
		/// BEWARE: BOUNDARY MUST BE WRITE OPENED
		/// </summary>
		/// <returns>ObjectId of Attribute, ObjectId.Null if not existent</returns>
		public ObjectId GetAttributeId()
		{
			// Returns Null both when the boundary is missing and when it holds no attribute entry.
			if (Boundary != null)
			{
				var val = Boundary.
				LoadFromExtensionDataObjectId(Transaction.Transaction, Transaction.Database, Attribute.ExtensionId);
				
				if (val.HasValue)
					return val.Value;
			}
			return ObjectId.Null;
		}

		public void AddNewAttribute(Attribute at)
		{
			if (at.Text == null)
				throw new ArgumentException("Attribute does not contain Text object!");

			// An area holds at most one attribute, so a link that is already stored must be
			// removed before a new one is added.
			ObjectId oldAtt = GetAttributeId();

			if (oldAtt != ObjectId.Null)
				throw new InvalidOperationException("Adding new attribute when there is existing one!");

			this.Attribute = at;
			// Saving to the extension dictionary needs the boundary open for write.
			if (!Boundary.IsWriteEnabled)
				Boundary.UpgradeOpen();
			Boundary.SaveExtensionDataObjectId(Transaction.Transaction, at.MainEntity.ObjectId, Attribute.ExtensionId);
		}

		public void AddExistingAttribute(Attribute at)
		{
			// The stored id is compared with the attribute's Text id. If no link is stored, .Value
			// on the empty nullable throws InvalidOperationException before this check runs.
			if (Boundary.
				LoadFromExtensionDataObjectId(Transaction.Transaction, Transaction.Database, Attribute.ExtensionId).Value
					!= at.Text.ObjectId)
			{
				throw new ArgumentException("Attribute provided to Area is not the one referenced by the Area");
			}
			this.Attribute = at;
		}

		/// <summary>
		/// Besides deleting the attribute, this erases the hatch and strips the attribute link,
		/// hatch link and type tag from the boundary. The boundary polyline itself stays in the
		/// drawing.
		/// </summary>
		public void DeleteAttribute()
		{
			if(Attribute != null)
				Attribute.Delete();

			// Checking IsErased first keeps Erase from running twice on a hatch that is already
			// erased.
			if (!Hatch.IsErased)
			{
				if (!Hatch.IsWriteEnabled)
					Hatch.UpgradeOpen();
				Hatch.Erase();
			}

			// A boundary without an extension dictionary has nothing to strip.
			if (Boundary.ExtensionDictionary != ObjectId.Null)
			{
				if (!Boundary.IsWriteEnabled)
					Boundary.UpgradeOpen();

				Boundary.RemoveFromExtensionData(Transaction.Transaction, Attribute.ExtensionId,
					 ExtensionDictionaryEntries.AreaHatchLinkId,
					 ExtensionDictionaryEntries.ObjectGroupTypeDescription);
			}
		}

		/// <summary>
		/// Hatch is added even when Load found no hatch link, so the list can contain null.
		/// </summary>
		public IEnumerable<Entity> GetAllEntities()
		{
			List<Entity> res = new List<Entity>();
			res.Add(Boundary);
			res.Add(Hatch);
			return res;
		}

		/// <summary>
		/// Checks only the entity type, without reading extension data; IsAreaEntity also checks
		/// the stored tags.
		/// </summary>
		public static bool IsAreaObjectType(Entity ent)
		{
			return
				ent is Polyline || ent is Hatch;
		}

		/// <summary>
		/// Checks whether an entity is an area
		/// </summary>
		/// <param name="data">Transaction data</param>
		/// <param name="ent">Ent to test</param>
		/// <returns>True if valid Area object</returns>
		public static bool IsAreaEntity(TransactionData data, Entity ent)
		{
			// Passes openErased true, so an area whose boundary is erased still counts.
			var mainObj = GetMainObject(data,ent,true);
			return mainObj != null;
		}

		public static Area Create(TransactionData data, Polyline boundary, SingleHatchData hatchData)
		{
			Area area = new Area { Transaction = data, Boundary = boundary };
			if(!boundary.IsWriteEnabled)
				boundary.UpgradeOpen();
			// The type tag is what GetMainObject later uses to accept a polyline as a boundary.
			area.Boundary.SaveExtensionDataString(data.Transaction,
				ExtensionDictionaryEntries.ObjectGroupTypeDescription,
				 ExtensionDictionaryEntries.DescriptionAreaPolyline);
			// The boundary's own handle is stored as its personal id, and Load compares it with
			// the live handle.
			area.Boundary.SaveExtensionDataString(data.Transaction,
				ExtensionDictionaryEntries.ObjectPersonalId,
				area.Boundary.ObjectId.Handle.ConvertToString());

			// The hatch is added to model space first, so it has an ObjectId and handle before its
			// personal id and link are saved.
			var hatch = data.Transaction.CreateEntity<Hatch>(data.ModelSpace);
			hatch.SaveExtensionDataString(data.Transaction,
				ExtensionDictionaryEntries.ObjectPersonalId,
				hatch.ObjectId.Handle.ConvertToString());
			hatchData.ApplyPattern(hatch,boundary);

			area.Hatch = hatch;
			// Links go both ways: the boundary points to the hatch here, and the hatch points back
			// below.
			area.Boundary.SaveExtensionDataObjectId(data.Transaction,hatch.ObjectId, ExtensionDictionaryEntries.AreaHatchLinkId);

			hatch.SaveExtensionDataString(data.Transaction,
				ExtensionDictionaryEntries.ObjectGroupTypeDescription,
				ExtensionDictionaryEntries.DescriptionAreaHatch);
			hatch.SaveExtensionDataObjectId(data.Transaction,area.Boundary.ObjectId,ExtensionDictionaryEntries.AreaPolylineLinkId);

			return area;
		}

		public static Polyline GetMainObject(TransactionData data, Entity ent, bool openErased)
		{
			// A polyline qualifies only by its type tag. A hatch qualifies only by a non-null
			// boundary link, and that linked object is cast to Polyline, which throws if it is a
			// different type.
			if (ent is Polyline)
			{
				var type = (ent as Polyline).LoadExtensionString(data.Transaction,
					ExtensionDictionaryEntries.ObjectGroupTypeDescription);
				if (type == ExtensionDictionaryEntries.DescriptionAreaPolyline)
					return ent as Polyline;
			}
			else if (ent is Hatch)
			{
				var val = ent.
					LoadFromExtensionDataObjectId(data.Transaction, data.Database, ExtensionDictionaryEntries.AreaPolylineLinkId);
				if (val.HasValue && val.Value != ObjectId.Null)
				{
					Polyline res = (Polyline)data.Transaction.GetObject(val.Value, OpenMode.ForRead, openErased);
					return res;
				}
			}
			return null;

		}

		public static Area Load(TransactionData data, Entity ent, bool openErased = false)
		{
			Polyline polyLine = GetMainObject(data, ent, openErased);
			if (polyLine == null)
				return null;


			Area area;

			//checking for corrupted area...
			var tags = new[] { ExtensionDictionaryEntries.AreaHatchLinkId,
								ExtensionDictionaryEntries.AreaPolylineLinkId,
								ExtensionDictionaryEntries.ObjectGroupTypeDescription,
								ExtensionDictionaryEntries.ObjectGroupTypeDescription,
								Attribute.ExtensionId };
			bool intact = true;
			string personalId = polyLine.ObjectId.Handle.ConvertToString();
			// Example: a boundary with handle 2A whose stored personal id reads 1F has its area
			// tags removed, and Load returns null.
			if (polyLine.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId) != personalId)
			{
				polyLine.RemoveFromExtensionData(data.Transaction, tags);
				System.Diagnostics.Debug.WriteLine("Removed from ExtensionDictionary! (attribute not found in area). id= " + ent.ObjectId.ToString());
				intact = false;
			}
			// When a hatch was passed in, it is checked the same way as the boundary.
			if (polyLine != ent)
			{
				personalId = ent.ObjectId.Handle.ConvertToString();
				if (ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId) != personalId)
				{
					ent.RemoveFromExtensionData(data.Transaction, tags);
					intact = false;
				}
			}
			if (!intact)
				return null;

			//Normal load operation
			area = new Area();
			area.Transaction = data;
			area.Boundary = polyLine;

			var areaData = polyLine.LoadExtensionData(data.Transaction, new string[] {
				ExtensionDictionaryEntries.AreaPolylineLinkId,
				ExtensionDictionaryEntries.AreaHatchLinkId
			});

			// Create stores this key only on the hatch, so Boundary is replaced here only if the
			// polyline itself carries the key.
			if (areaData.ContainsKey(ExtensionDictionaryEntries.AreaPolylineLinkId))
			{
				var pair = areaData[ExtensionDictionaryEntries.AreaPolylineLinkId][0];
				if (pair != null)
				{
					ObjectId id = pair.GetObjectId(data.Database);
					if (id != ObjectId.Null)
					area.Boundary = data.Transaction.GetObject(id, OpenMode.ForRead, openErased) as Polyline;
				}
			}
			if (areaData.ContainsKey(ExtensionDictionaryEntries.AreaHatchLinkId))
			{
				var pair = areaData[ExtensionDictionaryEntries.AreaHatchLinkId][0];
				if (pair != null)
				{
					ObjectId id = pair.GetObjectId(data.Database);
					if (id != ObjectId.Null)
						area.Hatch = data.Transaction.GetObject(id, OpenMode.ForRead, openErased) as Hatch;
				}
			}
			// The as-cast yields null when the linked object is not a Polyline, and Load then
			// returns no area.
			if (area.Boundary == null)
				area = null;

			return area;
		}

		public override bool Equals(object obj)
		{
			var asArea = obj as Area;
			if (asArea == null)
				return false;

			// Two Area instances over the same boundary are equal even if they were loaded
			// separately. GetHashCode hashes the same handle value.
			return asArea.MainEntity.ObjectId.Handle == this.MainEntity.ObjectId.Handle;
		}

		public override int GetHashCode()
		{
			return MainEntity.ObjectId.Handle.Value.GetHashCode();
		}

		public override string ToString()
		{
			return "Area: " + MainEntity.ObjectId.ToString();
		}
	}
}
