// Stand-in for CommunityToolkit.WinUI.Collections.AdvancedCollectionView (package
// CommunityToolkit.WinUI.Collections, not served here); not the real library: a filtered,
// read-only view over a list, refreshed when the filter or (with live shaping) the source changes.
using System.Collections;
using System.Collections.Specialized;

namespace CommunityToolkit.WinUI.Collections;

public partial class AdvancedCollectionView : IList<object>, IList, INotifyCollectionChanged
{
    private readonly IList _source;
    private readonly List<object> _view = new();
    private Predicate<object> _filter;

    public AdvancedCollectionView() : this(new List<object>(), false)
    {
    }

    public AdvancedCollectionView(IList source, bool isLiveShaping = false)
    {
        _source = source ?? throw new ArgumentNullException(nameof(source));
        // Here source changes are followed only when isLiveShaping is set; the toolkit's view
        // follows them whenever the source raises CollectionChanged.
        if (isLiveShaping && source is INotifyCollectionChanged notify)
            notify.CollectionChanged += (_, _) => Refresh();
        Refresh();
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public IEnumerable SourceCollection => _source;

    /// <summary>Items for which this returns false are left out of the view.</summary>
    public Predicate<object> Filter
    {
        get => _filter;
        set
        {
            _filter = value;
            Refresh();
        }
    }

    public void Refresh()
    {
        _view.Clear();
        foreach (var item in _source)
            if (_filter == null || _filter(item)) _view.Add(item);
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public object this[int index]
    {
        get => _view[index];
        set => throw new NotSupportedException();
    }

    public int Count => _view.Count;
    public bool IsReadOnly => true;
    public bool IsFixedSize => false;
    public bool IsSynchronized => false;
    public object SyncRoot => this;

    public int IndexOf(object item) => _view.IndexOf(item);
    public bool Contains(object item) => _view.Contains(item);
    public void CopyTo(object[] array, int arrayIndex) => _view.CopyTo(array, arrayIndex);
    public void CopyTo(Array array, int index) => ((ICollection)_view).CopyTo(array, index);
    public IEnumerator<object> GetEnumerator() => _view.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => _view.GetEnumerator();

    /// <summary>
    /// Edits throw in this stub, and IsReadOnly is always true; the toolkit's view passes Add,
    /// Insert, Remove, RemoveAt and Clear on to a writable source.
    /// </summary>
    public void Add(object item) => throw new NotSupportedException();
    int IList.Add(object value) => throw new NotSupportedException();
    public void Insert(int index, object item) => throw new NotSupportedException();
    public bool Remove(object item) => throw new NotSupportedException();
    void IList.Remove(object value) => throw new NotSupportedException();
    public void RemoveAt(int index) => throw new NotSupportedException();
    public void Clear() => throw new NotSupportedException();
}
