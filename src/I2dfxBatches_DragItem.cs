/*
 * Collects Image and SpriteRenderer components into one list so they can be dragged together;
 * callers fill, read and clear that shared list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


[Serializable]
public class I2dfxBatches_DragItem : I2dfxBatchOperateBase
{
    public List<Component> lsgo;
    public I2dfxBatches_DragItem()
    {
        lsgo = new List<Component>();
    }

    public void AddObject(Component go)
    {
        Type t = go.GetType();
        // The check matches the exact type, so subclasses of Image are rejected as well.
        if(t!=typeof(Image)&&t!=typeof(SpriteRenderer))
        {
            return;
        }
        lsgo.Add(go);
    }

    public List<Component> GetObjects()
    {
        return lsgo;
    }

    public void ClearObjects()
    {
        lsgo.Clear();
    }
}
