// A small working replacement for the Sterling object database, not Sterling itself: the members
// this project calls. Each table is a file in the user's isolated store holding one JSON record a
// line; registering a database reads its tables back, Flush and disposing the engine write them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.Json;
using Wintellect.Sterling.Database;
using Wintellect.Sterling.Indexes;
using Wintellect.Sterling.Keys;

namespace Wintellect.Sterling
{
    public class SterlingEngine : IDisposable
    {
        public SterlingDatabase SterlingDatabase { get; } = new SterlingDatabase();

        /// <summary>
        /// Opens the user's isolated store, where the registered databases keep their tables.
        /// </summary>
        public void Activate()
        {
            SterlingDatabase.Store = IsolatedStorageFile.GetUserStoreForApplication();
        }

        /// <summary>
        /// Writes every registered database and closes the store.
        /// </summary>
        public void Dispose()
        {
            SterlingDatabase.Close();
        }
    }

    public class SterlingDatabase
    {
        private readonly List<BaseDatabaseInstance> databases = new List<BaseDatabaseInstance>();

        internal IsolatedStorageFile Store;

        internal SterlingDatabase()
        {
        }

        public ISterlingDatabaseInstance RegisterDatabase<T>() where T : BaseDatabaseInstance, new()
        {
            var database = new T();
            database.Open(Store);
            databases.Add(database);
            return database;
        }

        internal void Close()
        {
            if (Store == null)
            {
                return;
            }
            foreach (var database in databases)
            {
                database.Flush();
            }
            databases.Clear();
            Store.Dispose();
            Store = null;
        }
    }

    public interface ISterlingDatabaseInstance
    {
        string Name { get; }
        void Save<T>(T instance) where T : class;
        T Load<T>(object key) where T : class;
        List<TableKey<T, TKey>> Query<T, TKey>() where T : class;
        List<TableIndex<T, Tuple<TIndex1, TIndex2>, TKey>> Query<T, TIndex1, TIndex2, TKey>(string indexName) where T : class;
        void Flush();
    }
}

namespace Wintellect.Sterling.Keys
{
    public class TableKey<T, TKey> where T : class
    {
        internal TableKey(TKey key, Lazy<T> lazyValue)
        {
            Key = key;
            LazyValue = lazyValue;
        }

        public TKey Key { get; private set; }

        public Lazy<T> LazyValue { get; private set; }
    }
}

namespace Wintellect.Sterling.Indexes
{
    public class TableIndex<T, TIndex, TKey> : TableKey<T, TKey> where T : class
    {
        internal TableIndex(TIndex index, TKey key, Lazy<T> lazyValue) : base(key, lazyValue)
        {
            Index = index;
        }

        public TIndex Index { get; private set; }
    }
}

namespace Wintellect.Sterling.Database
{
    public interface ITableDefinition
    {
    }

    public abstract class BaseDatabaseInstance : ISterlingDatabaseInstance
    {
        private readonly Dictionary<Type, Table> tables = new Dictionary<Type, Table>();
        private IsolatedStorageFile store;

        public abstract string Name { get; }

        protected abstract List<ITableDefinition> _RegisterTables();

        protected ITableDefinition CreateTableDefinition<T, TKey>(Func<T, TKey> keyFunction) where T : class
        {
            return new TableDefinition<T, TKey>(keyFunction);
        }

        internal void Open(IsolatedStorageFile store)
        {
            this.store = store;
            foreach (Table table in _RegisterTables())
            {
                tables[table.Type] = table;
                if (store.FileExists(FileName(table)))
                {
                    using (var reader = new StreamReader(store.OpenFile(FileName(table), FileMode.Open)))
                    {
                        table.Read(reader);
                    }
                }
            }
        }

        private string FileName(Table table)
        {
            return Name + "." + table.Type.FullName;
        }

        public void Save<T>(T instance) where T : class
        {
            tables[typeof(T)].Save(instance);
        }

        /// <summary>
        /// The record stored under the key, or null when there is none.
        /// </summary>
        public T Load<T>(object key) where T : class
        {
            return (T)tables[typeof(T)].Load(key);
        }

        public List<TableKey<T, TKey>> Query<T, TKey>() where T : class
        {
            return ((TableDefinition<T, TKey>)tables[typeof(T)]).Keys();
        }

        public List<TableIndex<T, Tuple<TIndex1, TIndex2>, TKey>> Query<T, TIndex1, TIndex2, TKey>(string indexName) where T : class
        {
            return ((TableDefinition<T, TKey>)tables[typeof(T)]).Index<Tuple<TIndex1, TIndex2>>(indexName);
        }

        /// <summary>
        /// Records reach the isolated store only here or when the engine is disposed, so a save
        /// with neither afterwards stays in memory. Sterling itself writes a record to storage when
        /// it is saved and leaves only keys and indexes to Flush.
        /// </summary>
        public void Flush()
        {
            foreach (var table in tables.Values)
            {
                using (var writer = new StreamWriter(store.OpenFile(FileName(table), FileMode.Create)))
                {
                    table.Write(writer);
                }
            }
        }
    }

    public static class TableDefinitionExtensions
    {
        public static ITableDefinition WithIndex<T, TIndex, TKey>(this ITableDefinition table, string indexName, Func<T, TIndex> indexer) where T : class
        {
            ((TableDefinition<T, TKey>)table).Indexes[indexName] = instance => indexer(instance);
            return table;
        }

        public static ITableDefinition WithIndex<T, TIndex1, TIndex2, TKey>(this ITableDefinition table, string indexName, Func<T, Tuple<TIndex1, TIndex2>> indexer) where T : class
        {
            return table.WithIndex<T, Tuple<TIndex1, TIndex2>, TKey>(indexName, indexer);
        }
    }

    internal abstract class Table : ITableDefinition
    {
        internal abstract Type Type { get; }
        internal abstract void Save(object instance);
        internal abstract object Load(object key);
        internal abstract void Read(TextReader reader);
        internal abstract void Write(TextWriter writer);
    }

    /// <summary>
    /// One table: each record serialized under the key its key function gives, so a loaded
    /// record is a copy that changes nothing until it is saved. Index values are taken when a
    /// record is saved or read, so an index query loads no record until its LazyValue is read.
    /// </summary>
    internal class TableDefinition<T, TKey> : Table where T : class
    {
        private readonly Func<T, TKey> keyFunction;
        private readonly Dictionary<TKey, string> records = new Dictionary<TKey, string>();
        private readonly Dictionary<TKey, Dictionary<string, object>> indexValues = new Dictionary<TKey, Dictionary<string, object>>();

        internal readonly Dictionary<string, Func<T, object>> Indexes = new Dictionary<string, Func<T, object>>();

        internal TableDefinition(Func<T, TKey> keyFunction)
        {
            this.keyFunction = keyFunction;
        }

        internal override Type Type
        {
            get { return typeof(T); }
        }

        internal override void Save(object instance)
        {
            Store((T)instance, JsonSerializer.Serialize((T)instance));
        }

        internal override object Load(object key)
        {
            string record;
            return records.TryGetValue((TKey)key, out record) ? JsonSerializer.Deserialize<T>(record) : null;
        }

        internal List<TableKey<T, TKey>> Keys()
        {
            return records.Keys.Select(key => new TableKey<T, TKey>(key, LazyValue(key))).ToList();
        }

        internal List<TableIndex<T, TIndex, TKey>> Index<TIndex>(string indexName)
        {
            return records.Keys.Select(key => new TableIndex<T, TIndex, TKey>((TIndex)indexValues[key][indexName], key, LazyValue(key))).ToList();
        }

        internal override void Read(TextReader reader)
        {
            string record;
            while ((record = reader.ReadLine()) != null)
            {
                Store(JsonSerializer.Deserialize<T>(record), record);
            }
        }

        private void Store(T instance, string record)
        {
            var key = keyFunction(instance);
            records[key] = record;
            indexValues[key] = Indexes.ToDictionary(index => index.Key, index => index.Value(instance));
        }

        private Lazy<T> LazyValue(TKey key)
        {
            return new Lazy<T>(() => (T)Load(key));
        }

        internal override void Write(TextWriter writer)
        {
            foreach (var record in records.Values)
            {
                writer.WriteLine(record);
            }
        }
    }
}
