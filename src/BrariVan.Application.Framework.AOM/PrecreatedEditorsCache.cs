/*
 * Pools ready-made editor instances per editor type so a request can be served without
 * constructing an editor on the spot. Create fills a type's pool up to its maximum while holding
 * Lock. The indexer takes the first pooled editor; when the pool drops to EditorsCacheThreshold or
 * below, it calls BeginCreate, which runs Create on a ThreadWorker through EditorsCreationThread
 * to refill the pool. Creation errors are logged rather than thrown. A type with no pool or an
 * empty pool yields null.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Threading;


namespace BrariVan.Application.Framework.AOM
{
    public sealed class PrecreatedEditorsCache
    {
        #region Fields

        /// <summary>
        /// Guards _precreationCache in Create, Contains and the indexer, while Clear and Dispose
        /// use the dictionary without taking it.
        /// </summary>
        public readonly object Lock = new object();

        private Dictionary<Type, PrecreatedEditorCollection> _precreationCache = new Dictionary<Type, PrecreatedEditorCollection>();
        /// <summary>
        /// A refill starts when a removal leaves the pool at this count or below. With the default
        /// of 1, taking from a pool of 3 leaves 2 and starts nothing, and the next take leaves 1
        /// and starts a refill.
        /// </summary>
        private int _editorsCacheThreshold = 1;

        #endregion

        #region Constructor

        internal PrecreatedEditorsCache()
        {
        }
        #endregion

        #region Methods

        public int EditorsCacheThreshold
        {
            get
            {
                return this._editorsCacheThreshold;
            }
            set
            {
                this._editorsCacheThreshold = value;
            }
        }

        public void Create(Type editorType, int maximumCacheSize)
        {
            // A null type or a size of zero or less is ignored.
            if (editorType == null || maximumCacheSize <= 0)
            {
                return;
            }
            try
            {
                lock (Lock)
                {
                    bool alreadyExists = false;
                    PrecreatedEditorCollection editorCollection = null;
                    int editorsCountToCreate = maximumCacheSize; // Number of editors that need to be created

                    if (_precreationCache.ContainsKey(editorType))
                    {
                        editorCollection = _precreationCache[editorType];
                        alreadyExists = true;
                        // For an existing pool, maximumCacheSize is ignored and only the gap to
                        // the pool's own MaximumSize is filled. For example, MaximumSize 5 with 2
                        // editors left creates 3.
                        editorsCountToCreate = (editorCollection.MaximumSize - editorCollection.Count);
                    }
                    else
                    {
                        editorCollection = new PrecreatedEditorCollection();
                        editorCollection.MaximumSize = maximumCacheSize;
                    }

                    // Create instances of the editor
                    for (int i = 0; i < editorsCountToCreate; ++i)
                    {
                        // Needs a public parameterless constructor, and a type that does not
                        // implement IEditor fails the cast. Both failures are caught and logged
                        // below. For a new type, a failure partway through means the partly filled
                        // collection is never stored.
                        IEditor editor = (IEditor)Activator.CreateInstance(editorType);
                        if (editor == null)
                        {
                            throw new ApplicationErrorException(ApplicationErrorCode.CouldNotCreateInstance, editorType.FullName);
                        }
                        editorCollection.Add(editor);
                    }

                    // If editor collection is new, add it...
                    if (!alreadyExists)
                    {
                        _precreationCache[editorType] = editorCollection;
                    }

                    // Logs the number of editors requested, and is skipped when an exception
                    // occurs earlier.
                    Log.Debug("Pre-created {0} editors of type: {1}", editorsCountToCreate, editorType);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Returns without waiting for the editors to be created. The worker is named after the
        /// type followed by "Creator", and a failure to start it is logged.
        /// </summary>
        public void BeginCreate(Type editorType, int maximumCacheSize)
        {
            try
            {
                EditorsCreationThread threadObject = new EditorsCreationThread(editorType, maximumCacheSize, this);
                ThreadWorker worker = new ThreadWorker(editorType + "Creator", threadObject);
                worker.StartWindowsTimerThread();
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        public bool Contains(Type editorType)
        {
            lock (Lock)
            {
                return this._precreationCache.ContainsKey(editorType);
            }
        }

        /// <summary>
        /// Takes no lock and does not dispose the pooled editors, unlike Dispose.
        /// </summary>
        public void Clear()
        {
            _precreationCache.Clear();
        }
        #endregion

        #region Indexors
        public IEditor this[Type editorType]
        {
            get 
            {
                lock (Lock)
                {
                    if (_precreationCache.ContainsKey(editorType))
                    {
                        PrecreatedEditorCollection editorCollection = _precreationCache[editorType];
                        if (editorCollection.Count > 0)
                        {
                            // Editors leave in the order they were added, first in, first out.
                            IEditor editor = editorCollection[0];
                            editorCollection.Remove(editor);

                            // See if we need to launch thread to create more...
                            if (editorCollection.Count <= EditorsCacheThreshold)
                            {
                                // Runs while Lock is held, so the refill's Create waits on Lock
                                // until this getter returns. The pool already exists, so Create
                                // fills it by its own gap rather than by this argument.
                                this.BeginCreate(editorType, editorCollection.MaximumSize);
                            }

                            return editor;
                        }
                    }
                    return null;
                }
            }
        }
        #endregion


        #region IDisposable Members

        /// <summary>
        /// Disposes every pooled editor, then clears each pool and the map, without taking Lock.
        /// </summary>
        public void Dispose()
        {
            foreach(PrecreatedEditorCollection editorCollection in this._precreationCache.Values)
            {
                foreach(IEditor editor in editorCollection)
                {
                    editor.Dispose();
                }
                editorCollection.Clear();
            }
            this._precreationCache.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Adapter that lets ThreadWorker run Create for one editor type away from the calling thread.
    /// </summary>
    internal sealed class EditorsCreationThread : IThreadable
    {
        #region Members

        private Type _editorType;
        /// <summary>
        /// Passed to Create as maximumCacheSize, which only sets the size of a pool that does not
        /// exist yet.
        /// </summary>
        private int _numberOfEditorsToCreate;
        private PrecreatedEditorsCache _cache;
        #endregion

        #region Constructor

        public EditorsCreationThread(Type editorType, int numberOfEditorsToCreate, PrecreatedEditorsCache cache)
        {
            _editorType = editorType;
            _numberOfEditorsToCreate = numberOfEditorsToCreate;
            _cache = cache;
        }
        #endregion

        #region IThreadable Members

        public void Run(ThreadWorker worker)
        {
            try
            {
                // Create already logs its own failures, so this catch only handles anything that
                // escapes it.
                _cache.Create(_editorType, _numberOfEditorsToCreate);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        #endregion
    }
}
