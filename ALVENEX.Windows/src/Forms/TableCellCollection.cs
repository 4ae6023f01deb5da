/*
 * Wraps a list of cells of any type with add, insert, remove and clear calls, an indexer that
 * tolerates indexes past the end, and enumeration straight over the list. Dispose empties the
 * list, while the finalizer path leaves it untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace ALVENEX.Windows.Forms;
public class TableCellCollection<T> : IEnumerable<T>, IDisposable
{
    private bool disposed;
    private List<T> _Cells = new List<T>();
    protected List<T> Cells { get { return _Cells; } }

    public int Count { get { return Cells.Count; } }

    public TableCellCollection()
    {
    }

    public void Add(T cell)
    {
        Cells.Add(cell);
    }

    public void Insert(T cell, int index)
    {
        Cells.Insert(index, cell);
    }

    public void Remove(int index)
    {
        Cells.RemoveAt(index);
    }

    public void Clear()
    {
        Cells.Clear();
    }

    public virtual T this[int i]
    {
        get
        {
            // An index at or past Count returns default(T), such as null for reference types,
            // instead of throwing; a negative index still reaches the list.
            if (i >= Cells.Count)
                return default(T);

            return Cells[i];
        }
        set
        {
            // Writes at or past the end are silently dropped rather than growing the list.
            if (i < Cells.Count)
                Cells[i] = value;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        return Cells.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    ~TableCellCollection() 
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
            return;

        if (disposing)
        {
            Cells.Clear();
        }
    }
}
