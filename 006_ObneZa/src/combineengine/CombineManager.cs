/*
 * Turns combine definitions into lookup tables and runs them. Init loads a CombineList file,
 * points every result at this manager's world, and indexes each item's result list either by use
 * token or by a pair of combine IDs. IsPossible answers whether an action has a definition.
 * Execute finds the matching result list and runs its results in order until one reports failure.
 * Combine lookups ignore argument order, trying the pair as given and then reversed.
 */
using System;
using System.Collections.Generic;
using System.IO;


using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.combineengine
{
  public class CombineManager
  {

    public const int IllegalID = 0;

    // Global definitions
    private Dictionary<string, List<CombineResult>> mUseDefs;
    /// <summary>
    /// Outer key is a definition's ID1, inner key its ID2; the values are the items' own ResultList
    /// objects, not copies.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<CombineResult>>> mCombineDefs;

    protected AdvWorld mWorldRef;

    // -----------------------------------------------------------------------
    // construction
    
    public CombineManager(AdvWorld _worldreference)
    {
      mUseDefs = new Dictionary<string, List<CombineResult>>();
      mCombineDefs = new Dictionary<int, Dictionary<int, List<CombineResult>>>();

      mWorldRef = _worldreference;
    }

    // -----------------------------------------------------------------------
    // Initialize and destroy
    public void Init(string _definePath, string _defineFile)
    {
      string filename = Path.Combine(_definePath, _defineFile);
      // A missing file, like a file that fails to parse, leaves the existing tables untouched;
      // they are cleared only once the new list has loaded.
      if (File.Exists(filename) == false)
        return;

      CombineList list = new CombineList();
      if (list.Deserialize(filename) == false)
        return;

      // Also drops actions added through AddUseAction.
      Remove();

      foreach (CombineList.Item item in list.Combines)
      {
        // update world ref in all results
        foreach (CombineResult result in item.ResultList)
          result.UpdateWorldRef(mWorldRef);

        // store references in structures
        switch (item.Action)
        {
          case CombineActionType.Use:
            // Dictionary.Add throws on a repeated UseToken, and below on a repeated ID1/ID2 pair,
            // which stops Init with the tables partly filled.
            mUseDefs.Add(item.UseToken, item.ResultList);
            break;

          case CombineActionType.Combine:
            Dictionary<int, List<CombineResult>> tmpDict;
            if (mCombineDefs.TryGetValue(item.CombineID1, out tmpDict) == false)
            {
              // no object with the first id found. so create a new dictionary
              tmpDict = new Dictionary<int, List<CombineResult>>();
              mCombineDefs.Add(item.CombineID1, tmpDict);
            }
            // store entry
            tmpDict.Add(item.CombineID2, item.ResultList);
            break;

          default:
            // Items of any other action type are read from the file but not indexed, so no lookup
            // finds them.
            break;
        }
      }
    }

    // -----------------------------------------------------------------------

    public void Remove()
    {
      mUseDefs.Clear();
      mCombineDefs.Clear();
    }

    // -----------------------------------------------------------------------

    public bool IsPossible(CombineActionBase _action)
    {
      if (_action == null) return false;

      switch (_action.Type)
      {
        case CombineActionType.Use:
          // The cast follows Type; an object whose Type does not match its class throws
          // InvalidCastException.
          UseAction use_act = (UseAction)_action;
          return CanUse(use_act.Token);

        case CombineActionType.Combine:
          CombineAction combine_act = (CombineAction)_action;
          return CanCombine(combine_act.Obj1, combine_act.Obj2);

        default:
          return false;
      }
    }

    // -----------------------------------------------------------------------

    public bool Execute(CombineActionBase _action)
    {
      if (_action == null) return false;

      List<CombineResult> script = null;

      // Returns false both when no definition matches and when a result fails.
      switch (_action.Type)
      {
        case CombineActionType.Use:
          {
            UseAction use_act = (UseAction)_action;
            script = Use(use_act.Token);
            if (script != null)
              return Execute(use_act, script); 
            break;
          }

        case CombineActionType.Combine:
          {
            CombineAction combine_act = (CombineAction)_action;
            script = Combine(combine_act.Obj1, combine_act.Obj2);
            if (script != null)
              return Execute(combine_act, script);
            break;
          }
      }
      return false;
    }

    // -----------------------------------------------------------------------
    /// Add directly, directly to list of Use-Actions. This will override any automatic saved actions
    public bool AddUseAction(string _token, List<CombineResult> _results)
    {
      // An existing token, whether loaded by Init or added earlier, is kept and false is returned;
      // a later successful Init clears entries added here.
      if (mUseDefs.ContainsKey(_token))
      {
        // already existant. Dont add twice.
        return false;
      }
      mUseDefs.Add(_token, _results);
      return true;
    }

    // -----------------------------------------------------------------------
    /// Checks if there is an applicable action
    
    public bool CanUse(string _token)
    {
      // A null token is answered with false here, because a Dictionary lookup with a null key
      // throws.
      if (_token == null)
        return false;

      if (mUseDefs.ContainsKey(_token))
        return true;

      return false;
    }

    // -----------------------------------------------------------------------

    public bool CanCombine(AdvObject _obj1, AdvObject _obj2)
    {
      if ((_obj1 == null) || (_obj2 == null)) 
        return false;

      Dictionary<int, List<CombineResult>> tmpDict1;
      // Tries the pair as given, then reversed: a definition with ID1 5 and ID2 9 matches objects
      // with IDs 9 and 5 on the second lookup.
      if (mCombineDefs.TryGetValue(_obj1.mCombineID, out tmpDict1) == true)
      {
        if (tmpDict1.ContainsKey(_obj2.mCombineID) == true)
          return true;
      }

      Dictionary<int, List<CombineResult>> tmpDict2;
      if (mCombineDefs.TryGetValue(_obj2.mCombineID, out tmpDict2) == true)
      {
        if (tmpDict2.ContainsKey(_obj1.mCombineID) == true)
          return true;
      }

      return false;
    }

    // -----------------------------------------------------------------------
    /// Get the CombineSctipt used for the given actions
    /// Returns null if no script is available

    private List<CombineResult> Use(string _token)
    {
      List<CombineResult> list;

      if (mUseDefs.TryGetValue(_token, out list) == true)
        return list;

      return null;
    }

    // -----------------------------------------------------------------------

    private List<CombineResult> Combine(AdvObject _obj1, AdvObject _obj2)
    {
      Dictionary<int, List<CombineResult>> tmpDict1;
      List<CombineResult> list;

      // Mirrors CanCombine; if both orders are defined, the one matching the argument order wins.
      if (mCombineDefs.TryGetValue(_obj1.mCombineID, out tmpDict1) == true)
      {
        if (tmpDict1.TryGetValue(_obj2.mCombineID, out list) == true)
          return list;
      }

      Dictionary<int, List<CombineResult>> tmpDict2;
      if (mCombineDefs.TryGetValue(_obj2.mCombineID, out tmpDict2) == true)
      {
        if (tmpDict2.TryGetValue(_obj1.mCombineID, out list) == true)
          return list;
      }
      return null;
    }

    // -----------------------------------------------------------------------
    /// Execute a combine script

    private bool Execute(CombineActionBase _action, List<CombineResult> _script)
    {
      // Stops at the first result that returns false; the results before it have already executed
      // and are not undone here.
      foreach (CombineResult res in _script)
      {
        if (res.Execute(_action) == false)
          return false;
      }
      return true;
    }

  }
}
