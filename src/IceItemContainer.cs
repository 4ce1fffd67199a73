/*
 * Lays out the child transforms of this object as a row or column of equally sized items.
 * Reposition picks the children to manage and can order them by the number after the prefix. It
 * then chains one IceMoveItem per child, building each with the previous one, so MoveItem holds
 * the last link and First/Next walk the whole chain. Layout runs on the first Update after Start,
 * on any later Update with RepositionNow set, and when ItemSize changes. ActiveItems and
 * ClearAllItems work from that chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static CommonEnum;

[AddComponentMenu("NorvaDex/UI/NGUI/IceItemContainer")]
[ExecuteInEditMode]
public class IceItemContainer : IceBehaviour,IItemLayer,ITransform
{
    [SerializeField]
    private Vector2 _ItemSize = new Vector2();
    public Vector2 ItemSize
    {
        get { return _ItemSize; }
        set
        {
            // Only a real change triggers Reposition, so assigning the same size does no layout.
            if (_ItemSize.x!=value.x || _ItemSize.y!=value.y)
            {
                _ItemSize = value;
                Reposition();
            }
        }
    }
    /// <summary>
    /// Start sets this and Update checks it; Reposition clears it, so setting it true from outside
    /// asks for one layout on the next frame.
    /// </summary>
    public bool RepositionNow;
    public Vector3 ItemRelativeOffset = new Vector3();

    public string ItemPrefix;

    public POSITION_STYLE ItemPositionStyle = POSITION_STYLE.VERTICAL;

    public bool sortByName = false;
    
    void Start()
    {
        RepositionNow = true;
    }

    void Update()
    {
        if (RepositionNow)
        {
            Reposition();
        }
    }
    [HideInInspector]
    public IceMoveItem _MoveItem;
    public void Reposition()
    {
        RepositionNow = false;

        // Get the target parent object
        Transform thisTrans = transform;

        // The container is put back at its parent's origin with unit scale and no rotation before
        // its children are laid out.
        thisTrans.localPosition = Vector3.zero;
        thisTrans.localScale = Vector3.one;
        thisTrans.localRotation = Quaternion.Euler(Vector3.zero);

        if (thisTrans.childCount > 0)
        {
            Transform trans = null;
            _MoveItem = null;
            List<Transform> willMoveItemList = new List<Transform>();
            for (int i = 0; i < thisTrans.childCount; ++i)
            {
                trans = thisTrans.GetChild(i);
                // A null or empty prefix takes every child; otherwise a child is taken if its name
                // contains the prefix anywhere.
                if (ItemPrefix==null || ItemPrefix=="" || trans.name.Contains(ItemPrefix))
                {
                    willMoveItemList.Add(trans);
                    continue;
                }
            }
            if (sortByName && willMoveItemList.Count > 1)
            {
                willMoveItemList.Sort(new NameComparer(ItemPrefix));
            }
            if (willMoveItemList.Count > 0)
            {
                Transform willMoveItem = null;
                for (int i = 0; i < willMoveItemList.Count; ++i)
				{
                    willMoveItem = willMoveItemList[i];
                    // Passing the previous link builds the chain in list order. Horizontal style
                    // gives DIR.RIGHT and vertical gives DIR.DOWN.
                    _MoveItem = new IceMoveItem(willMoveItem, i, ItemSize.x, ItemSize.y,
                        ItemRelativeOffset, ItemPositionStyle == POSITION_STYLE.HORIZONTAL ? DIR.RIGHT : DIR.DOWN, _MoveItem);
				}
            }
            if (_MoveItem != null)
                _MoveItem.Reset();
        }
        else
            _MoveItem = null;
    }

    public List<Transform> ActiveItems
    {
        get 
        {
        List<Transform> transList = new List<Transform>();
        // Walks from the first link. Inactive items stay in the chain but are left out, so the
        // count can be lower than the number of links.
        for(IceMoveItem moveitem = MoveItem != null ? MoveItem.First : null;moveitem != null;moveitem = moveitem.Next)
        {
            if(moveitem.Trans.gameObject.active)
                transList.Add(moveitem.Trans);
        }
        return transList; 
        }
    }

    public enum POSITION_STYLE
    {
        HORIZONTAL, VERTICAL
    }
    #region ITransform 成员

    Transform ITransform.transform
    {
        get { return this.transform; }
    }

    #endregion

    #region IItemLayer 成员


    public IceMoveItem MoveItem
    {
        get { return _MoveItem; }
        
    }

    #endregion

    #region IItemLayer 成员


    public void ClearAllItems()
    {
        if(_MoveItem!=null)
        _MoveItem.DistroyAll();
    }

    #endregion
}
class NameComparer : IComparer<Transform>
{
    int prefixLen;
    public NameComparer(string prefix)
    {
        this.prefixLen = prefix == null ? 0 : prefix.Length;
    }


    /// <summary>
    /// Orders by the number after the prefix rather than by the string: with prefix "Item", "Item2"
    /// sorts before "Item10". A suffix that does not parse counts as 0.
    /// </summary>
    public int Compare(Transform x, Transform y)
    {
        float xId, yId;
        string targetName = x.name;
        float.TryParse(targetName.Substring(prefixLen), out xId);
        targetName = y.name;
        float.TryParse(targetName.Substring(prefixLen), out yId);
        if (xId<yId)
        {
            return -1;
        }
        else if(xId>yId)
        {
            return 1;
        }
        return 0;
    }
}
