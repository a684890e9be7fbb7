/*
 * Holds the units of one story as plain data records. Each story_unit_data carries an id, a type,
 * activation info, a position, a rotation and three string parameters. cs_story_data keeps the
 * units in the order they were added, indexed from zero.
 */
using System;
using UnityEngine;
using System.Collections;


public class story_unit_active_info
{
  public uint type;
  public uint prevAction;
  public float delay;
};

public class story_unit_data
{
  public uint unitId;
  public uint unitType;
  public story_unit_active_info activeInfo = new story_unit_active_info();
  public Vector3 pos = Vector3.zero;
  public Vector3 rotation = Vector3.zero;
  public string param1 = string.Empty;
  public string param2 = string.Empty;
  public string param3 = string.Empty;
};

public class cs_story_data
{
  private uint _storyId;
  private ArrayList _unitList = new ArrayList();

  public cs_story_data(uint id)
  {
    _storyId = id;
  }

  public uint GetId()
  {
    return _storyId;
  }

  public int GetUnitCount()
  {
    return _unitList.Count;
  }

  public void AddUnit(story_unit_data unit)
  {
    _unitList.Add(unit);
  }

  public story_unit_data GetUnit(int index)
  {
    // Only an index at or beyond the count returns null.
    if (index >= _unitList.Count)
    {
      return null;
    }
    return (story_unit_data)_unitList[index];
  }

};
