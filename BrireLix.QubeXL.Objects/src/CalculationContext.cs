/*
 * Tracks which dependency items are being evaluated and records, in the model's square boolean
 * matrix Dependencies, which item uses which. An evaluation pushes its item before it starts and
 * pops it afterward. While it runs, AddDependencyToCurrent and AddCurrentAsDependency mark matrix
 * cells relative to the item on top of the stack. An item pushed again while it is already being
 * evaluated raises a circular-reference error. When the model's CalculateDependencies is false,
 * pushing, popping and both marking methods do nothing.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
  public class CalculationContext
  {

    public CalculationContext( Model model ) 
    {
      _Model = model;
    }

    Stack<int> _CurrentDependencyObjectIndex = new Stack<int>();
    public Stack<int> CurrentDependencyObjectIndex
    {
      get { return _CurrentDependencyObjectIndex; }
    }

    public void AddDependency( IDependencyItem item ) 
    {
      // The item's Index becomes its position in CalculationList and also its row and column in
      // the matrix.
      item.Index = _Model.CalculationList.Count;
      _Model.CalculationList.Add(item);

      var list = new List<bool>();
      // Assumes there is one row per listed item. With 2 items the new row starts with 2 falses;
      // the loop then gives all 3 rows one more false, leaving a 3×3 matrix.
      list.AddRange(new bool[_Model.Dependencies.Count]);
      _Model.Dependencies.Add(list);
      foreach (var l in _Model.Dependencies)
      {
        l.Add(false);
      }            
    }

    HashSet<int> _CalculatingIndex = new HashSet<int>(); // references of dependencies being evaluated 
    public bool HasDependency( IDependencyItem item ) 
    {
      return _CalculatingIndex.Contains(item.Index);
    }

    public void PushCurrentDependencyObject( IDependencyItem item ) 
    {
      if (!_Model.CalculateDependencies) return;
      // The item is already on the evaluation path, so evaluating it again would recurse.
      if (_CalculatingIndex.Contains(item.Index))
        throw new System.Exception("Circular Reference : " + item.Name + " in " + item.FullParentName);
      else
        _CurrentDependencyObjectIndex.Push(item.Index); // add to top of stack                  
      // Only an item that the list holds at its Index is tracked, so only such items can trigger
      // the circular-reference check.
      if (item.Index >= 0 && _Model.CalculationList != null && item.Index < _Model.CalculationList.Count && _Model.CalculationList[item.Index] == item)
        _CalculatingIndex.Add(item.Index); // only an item listed at its index owns that index
    }

    public void AddDependencyToCurrent(IDependencyItem item)
    {
      if (!_Model.CalculateDependencies) return;
      if (_CurrentDependencyObjectIndex.Count == 0) return; // nothing in stack
      if (_Model.Dependencies == null) return; // tables aren't loaded, yet     
      if (_Model.Dependencies.Count == 0) return; // tables aren't loaded, yet     
      int calculatingIndex = _CurrentDependencyObjectIndex.Peek(); // top of the stack
      // Row is the item being evaluated and column is the item it reads: the current item depends
      // on item.
      _Model.Dependencies[calculatingIndex][item.Index] = true;           
    }

    public void AddCurrentAsDependency(IDependencyItem item)
    {
      if (!_Model.CalculateDependencies) return;
      if (_CurrentDependencyObjectIndex.Count == 0) return; // nothing in stack
      if (_Model.Dependencies == null) return; // tables aren't loaded, yet     
      if (_Model.Dependencies.Count == 0) return; // tables aren't loaded, yet     
      int calculatingIndex = _CurrentDependencyObjectIndex.Peek(); // top of the stack
      // The reverse cell: item depends on the current item.
      _Model.Dependencies[item.Index][calculatingIndex] = true;
    }

    public IDependencyItem PopCurrentDependencyObject( ) 
    {
      if (!_Model.CalculateDependencies) return null;
      // Throws InvalidOperationException if nothing was pushed.
      int i = _CurrentDependencyObjectIndex.Pop(); // remove from top of stack  
      _CalculatingIndex.Remove(i);
      if (i >= 0 && _Model.CalculationList != null && i < _Model.CalculationList.Count)
        return _Model.CalculationList[i];
      else
        return null;
    }
    public CalculationContext Clone()
    {
     CalculationContext clone = new CalculationContext(_Model);
     // ToArray lists the top of the stack first. After reversing, the new Stack pushes the items
     // in original order: pushes 1,2,3 give [3,2,1], reversed to [1,2,3], and the top is again 3.
     int[] indexes = _CurrentDependencyObjectIndex.ToArray();
     Array.Reverse(indexes);
     clone._CurrentDependencyObjectIndex = new Stack<int>(indexes);
     // The stack and the set are copied, so the clone tracks evaluation separately but shares the
     // same Model.
     clone._CalculatingIndex = new HashSet<int>(_CalculatingIndex);
     return clone;
    }

    Model _Model;

  }
}
