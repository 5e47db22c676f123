/*
 * Binds a TransactionWrapper for the lifetime of a token and caches each entity opened through it
 * by ObjectId, so repeated getter access from sections reuses one opened object instead of
 * reopening it. GetToken stores the transaction. Disposing the returned token clears the cache and
 * drops the transaction, after which any read, write or erase throws NotSupportedException.
 * Sections must therefore be created and used inside a using block around the token.
 */
using System.Diagnostics.CodeAnalysis;
using Teigha.Geometry;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;

namespace SlopeMarker.Markings.Models;

/// <summary>
/// Intermediary between transaction and access to objects inside. Allows opening and closing objects in between transaction without erasing objects. Every access of object must be casted.
/// </summary>
internal class TransactionMediator
{
	private class TransactionToken : IDisposable
	{
		public TransactionMediator source;

		public TransactionToken(TransactionMediator source)
		{
			this.source = source;
		}

		public void Dispose()
		{
			source.ClosingTransaction();
		}
	}

	private Dictionary<ObjectId, Entity> entitiesDic = new Dictionary<ObjectId, Entity>();

	private TransactionWrapper? tw;

	public TransactionWrapper? Transaction => tw;

	public IDisposable GetToken(TransactionWrapper tw)
	{
		StartingTransaction(tw);

		var disposable = new TransactionToken(this);

		return disposable;
	}

	private void StartingTransaction(TransactionWrapper tw)
	{
		this.tw = tw;
	}

	private void ClosingTransaction()
	{
		entitiesDic.Clear();
		tw = null;
	}
	private void EnsureTransaction()
	{
		if (tw == null)
		{
			throw new NotSupportedException("Transaction is not active!");
		}
	}

	public T GetRead<T>(ObjectId id) where T : Entity
	{
		EnsureTransaction();

		if (!entitiesDic.TryGetValue(id, out var entity))
		{
			entity = tw.GetObjectRead<T>(id);
			entitiesDic.Add(id, entity);
		}

		// The cache holds Entity, so the result is cast back to T; asking for an id under a type
		// it was not opened as raises InvalidCastException.
		return (T)(object)entity;
	}

	public T GetWrite<T>(ObjectId id) where T : Entity
	{
		EnsureTransaction();

		if (!entitiesDic.TryGetValue(id, out var entity))
		{
			entity = tw.GetObjectWrite<T>(id);
			entitiesDic.Add(id, entity);
		}

		// An entity first cached by GetRead is still read-only, so it is upgraded in place rather
		// than opened a second time.
		if (!entity.IsWriteEnabled)
		{
			entity.UpgradeOpen();
		}

		return (T)(object)entity;
	}

	public void EraseEntity(ObjectId id)
	{
		EnsureTransaction();

		var entity = GetWrite<Entity>(id);
		entity.Erase();
		if (entitiesDic.ContainsKey(id))
		{
			entitiesDic.Remove(id);
		}
	}
}
