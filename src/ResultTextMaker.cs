/*
 * Creates one badge per listed item type from a prefab and lays out the badges of held items in
 * two columns, counting repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResultTextMaker : MonoBehaviour
{
    public GameObject prefab;
    
    protected MainController _main;

    protected List<ResultTextController> _controllers = new List<ResultTextController>();

    public void Init()
    {
        _main = MainController.Instance;

        CreateControllerOne(ItemType.SUPPORT);
        CreateControllerOne(ItemType.ABB);
        CreateControllerOne(ItemType.LINE);
        CreateControllerOne(ItemType.MISSILE);
        CreateControllerOne(ItemType.MINE);
        CreateControllerOne(ItemType.STASIS);
        CreateControllerOne(ItemType.BEAM);
        CreateControllerOne(ItemType.ROCKET);
        CreateControllerOne(ItemType.HOMING);
        CreateControllerOne(ItemType.SIDE);
        CreateControllerOne(ItemType.DOUBLE);
        CreateControllerOne(ItemType.WIDE);
    }

    /// <summary>
    /// Each instance is parented to this transform, and the list order follows the calls in Init.
    /// </summary>
    protected void CreateControllerOne(ItemType type)
    {
        GameObject obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        ResultTextController control = obj.GetComponent<ResultTextController>();
        control.Init(type);
        _controllers.Add(control);
    }

    /// <summary>
    /// The first occurrence of an item type shows its badge; each later occurrence only raises its
    /// count. Badges alternate between x -10 and x -107, and y rises by 46 after every pair. The
    /// result layout starts at y -248 with a middle-right anchor; otherwise it starts at y 67 with
    /// a bottom-right anchor. Three distinct items in the result layout land at (-10,-248),
    /// (-107,-248) and (-10,-202).
    /// </summary>
    public void Show(bool isResult = true)
    {
        float x = 0;
        float y = -248;
        bool isFirstColumn = true;
        Vector2 minPos = new Vector2(1f, 0.5f);
        Vector2 maxPos = new Vector2(1f, 0.5f);

        if (!isResult)
        {
            y = 67;
            minPos = new Vector2(1f, 0.00f);
            maxPos = new Vector2(1f, 0.00f);
        }

        foreach (var item in _main.ItemManager.HasItemList)
        {
            foreach (var control in _controllers)
            {
                if(item == control.Type)
                {
                    if(control.IsShow == false)
                    {
                        x = -10;

                        if (!isFirstColumn)
                        {
                            x = -107;
                        }

                        control.Show(minPos, maxPos, new Vector3(x, y));

                        if (isFirstColumn)
                        {
                            isFirstColumn = false;
                        }
                        else
                        {
                            isFirstColumn = true;
                            y += 46;
                        }
                    } else
                    {
                        control.CountNumber();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Clears every badge and its count so that the next Show lays out from scratch.
    /// </summary>
    public void Hide()
    {
        foreach (var control in _controllers)
        {
            control.Die();
        }
    }
}
