/*
 * Tracks the object ids of the labels drawn for the current start shaft, pipe and end shaft, so
 * they can be redrawn, archived or erased. DrawCurrent erases the tracked labels and redraws all
 * three. MoveNext moves the start shaft and pipe ids into the archive and turns the end shaft's
 * ids into the next start shaft's ids, which the next DrawCurrent erases and redraws. Cancel
 * erases both the current and the archived labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using CadPlugin.KHNeu.Views.KHNeuModels;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;

namespace CadPlugin.KHNeu.Models.TextDisplay {
	class TextDrawerManager : IDisposable {
		private List<List<ObjectId>> itemTexts { get; } = new List<List<ObjectId>>();

		private Document doc;
		private KHNeuModel model;
		private DataHistory mgr;
		private List<ObjectId> shaft1Entities;
		private List<ObjectId> shaft2Entities;
		private List<ObjectId> pipeEntities;

		public TextDrawerManager(Document doc, KHNeuModel model, DataHistory data) {
			this.doc = doc;
			this.model = model;
			this.mgr = data;
		}
		public void DrawCurrent() {
			using TransactionWrapper tr = doc.StartTransaction(true);
			// Erasing first makes a redraw replace the earlier labels instead of duplicating them.
			deleteCurrent();
			// The start shaft is passed as Shaft2Data because DrawShaftText reads only that field.
			TextDisplaySourceData data = new TextDisplaySourceData {
				Shaft2Data = mgr.Shaft1,
				Shaft2Model = model.Shaft1
			};
			shaft1Entities = TextDrawer.DrawShaftText(tr, data).Select(x => x.Id).ToList();
			data = new TextDisplaySourceData {
				CurrentPipe = model.Pipe,
				PipeData = mgr.Pipe,
				PreviousPipe = mgr.GetLastCreatedPipe(),
				Shaft1Data = mgr.Shaft1,
				Shaft2Data = mgr.Shaft2,
				Shaft2Model = model.Shaft2
			};
			pipeEntities = TextDrawer.DrawPipeText(tr, data).Select(x => x.Id).ToList();
			// This reuses the pipe data, whose Shaft2Data holds the end shaft.
			shaft2Entities = TextDrawer.DrawShaftText(tr, data).Select(x => x.Id).ToList();
		}

		public void MoveNext() {
			itemTexts.Add(shaft1Entities);
			itemTexts.Add(pipeEntities);
			shaft1Entities = null;
			pipeEntities = null;

			// The end shaft becomes the next step's start shaft.
			shaft1Entities = shaft2Entities;
			shaft2Entities = null;
		}

		private void deleteCurrent() {
			using TransactionWrapper tw = doc.StartTransaction(true);
			Action<IEnumerable<ObjectId>> delete = (list) => {
				if (list == null) {
					return;
				}
				foreach (var id in list) {
					tw.GetObjectWrite<Entity>(id).Erase();
				}
			};
			delete(shaft1Entities);
			delete(shaft2Entities);
			delete(pipeEntities);
			shaft1Entities = null;
			shaft2Entities = null;
			pipeEntities = null;
		}

		public void Cancel() {
			deleteCurrent();
			using TransactionWrapper tw = doc.StartTransaction(true);
			foreach (var list in itemTexts) {
				foreach (var id in list)
					tw.GetObjectWrite<Entity>(id).Erase();
			}
		}

		public void Dispose() {
		}
	}
}
