using System.Collections.Generic;
using LinqWrapper;

/// <summary>
/// A size-bounded cache keyed by id that evicts the entry added earliest once the count exceeds the
/// limit; Update replaces the data without changing its age.
/// </summary>
public class ChatCasheHolder<T>  {

    Dictionary< int, CacheData > m_cache_dict;

    int m_cashe_max;

    int m_current_index;

	public ChatCasheHolder ( int cashe_max ) {
        m_cashe_max = cashe_max;
        m_current_index = 0;
        m_cache_dict = new Dictionary<int, CacheData>(m_cashe_max);

	}

    public void Add ( int id , T data ) {
        // Dictionary.Add throws for an id that is already cached, so call Has first.
        m_cache_dict.Add( id , new CacheData( m_current_index , data ));
        m_current_index ++;
        CheckCacheCount();
    }

    public bool Has ( int id ) {
        return m_cache_dict.ContainsKey( id );
    }

    public void Update ( int id , T data ) {
        if ( m_cache_dict.ContainsKey( id ) ) {
            m_cache_dict[ id ].Update( data );
        }
    }

    public void ClearAll() {
        m_current_index = 0;
        m_cache_dict.Clear();
    }

    public T GetData (int id) {
        // Throws KeyNotFoundException for an id that is not held.
        return m_cache_dict[ id ].data;
    }

    /// <summary>
    /// With a limit of 2, adding ids 5, 6 and 7 gives them indices 0, 1 and 2; the count reaches 3
    /// and id 5, which has the smallest index, is removed.
    /// </summary>
    private void CheckCacheCount() {
        if ( m_cache_dict.Count > m_cashe_max ) {
            var data = m_cache_dict.OrderBy( ( n ) => n.Value.index ).First();
            m_cache_dict.Remove( data.Key );
        }
    }
    
	class CacheData {

        public CacheData ( int index , T data ) {
            this.index = index;
            this.data = data;
        }

        public int index {
            get;
            private set;
        }

        public T data {
            get;
            private set;
        }

        public void Update( T data ) {
            this.data = data;
        }
	}
}
