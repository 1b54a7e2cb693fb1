// Stand-in for Telerik OpenAccess's StateManager: the calls the enhanced entities make on an attached state manager.
namespace Telerik.OpenAccess.SPI.dataobjects
{
	/// <summary>
	/// The stand-in context never attaches one (the entities' OpenAccessEnhancedStateManager stays
	/// null), so these members are only declared.
	/// </summary>
	public interface StateManager
	{
		bool IsPersistent(PersistenceCapable pc);
		bool IsTransactional(PersistenceCapable pc);
		bool IsNew(PersistenceCapable pc);
		bool IsDeleted(PersistenceCapable pc);
		bool IsDirty(PersistenceCapable pc, string fieldName);
		void MakeDirty(PersistenceCapable pc, string fieldName);
		IPersistenceManager GetPersistenceManager(PersistenceCapable pc);
		IObjectId GetObjectId(PersistenceCapable pc);
		StateManager ReplacingStateManager(PersistenceCapable pc, StateManager sm);
		short ReplacingFlags(PersistenceCapable pc);
		void PreSerialize(PersistenceCapable pc);
		bool IsLoaded(PersistenceCapable pc, int field);
		T GetField<T>(PersistenceCapable pc, int field, T current);
		T? GetNullableField<T>(PersistenceCapable pc, int field, T? current) where T : struct;
		string GetStringField(PersistenceCapable pc, int field, string current);
		void SetField<T>(PersistenceCapable pc, int field, T current, T value);
		void SetNullableField<T>(PersistenceCapable pc, int field, T? current, T? value) where T : struct;
		void SetStringField(PersistenceCapable pc, int field, string current, string value);
		T ReplacingField<T>(PersistenceCapable pc, int field);
		T? ReplacingNullableField<T>(PersistenceCapable pc, int field) where T : struct;
		string ReplacingStringField(PersistenceCapable pc, int field);
		void ProvidedField<T>(PersistenceCapable pc, int field, T value);
		void ProvidedNullableField<T>(PersistenceCapable pc, int field, T? value) where T : struct;
		void ProvidedStringField(PersistenceCapable pc, int field, string value);
	}
}
