/*
 * Virtualizes the children of a ScrollRect. Each PoolerData placeholder gets a pooled prefab
 * instance only while it lies within a band around the visible area, and the instance goes back to
 * the EasyObjectPool once the placeholder leaves that band. Init must run before the first Update,
 * because Update reads the placeholders that Init collects. Any IPoolableItem on an instance
 * receives the placeholder's param when attached and a Deinit call when released.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewChildsBehaviour : MonoBehaviour
{
    private RectTransform _contentRectTransform;

    public EasyObjectPool prefabPool;

    private PoolerData[] _children;

    public float Threshold = 300f;

    private float _lastYPos = 1f;

    // Use this for initialization
    public void Init()
    {
        prefabPool.Init();

        _contentRectTransform = transform.GetComponent<ScrollRect>().content;
        _children = transform.GetComponentsInChildren<PoolerData>();
        foreach (PoolerData child in _children)
        {
            child.name = "Pooler_" + child.poolName + "_" + child.param;
        }

        UpdateVisibilities();
    }

    private void InitChild(PoolerData pool)
    {
        // HasObject stops a placeholder from receiving a second instance on later frames.
        if (pool.HasObject()) return;

        GameObject obj = prefabPool.GetObjectFromPool(pool.poolName);
        pool.AddedObject();
        RectTransform rect = obj.transform.GetComponent<RectTransform>();
        rect.transform.SetParent(pool.transform.GetComponent<RectTransform>(), false);
        IPoolableItem ipools = obj.GetComponent<IPoolableItem>();
        if (ipools != null)
        {
            ipools.Init(pool.param);
        }
        rect.gameObject.SetActive(true);
    }

    private void DeinitChild(PoolerData child)
    {
        if (!child.HasObject()) return;
        // The instance is taken as the placeholder's first child, which is where InitChild
        // parented it.
        Transform rect = child.gameObject.transform.GetChild(0);

        IPoolableItem ipools = rect.GetComponent<IPoolableItem>();

        if (ipools != null)
        {
            ipools.Deinit();
        }

        prefabPool.ReturnObjectToPool(rect.gameObject);
        child.RemoveObject();
    }

    private void UpdateVisibilities()
    {
        foreach (PoolerData child in _children)
        {
            if (IsVisible(child))
            {
                //init
                InitChild(child);
            }
            else
            {
                //deinit
                DeinitChild(child);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateVisibilities();
    }

    private bool IsVisible(PoolerData child)
    {
        float childPos = child.GetComponent<RectTransform>().anchoredPosition.y;

        // Example: with content at y=500, Threshold 300 and a 1000-pixel screen, topPos is -200
        // and botPos is -1800. Children whose y lies between -1800 and -200 count as visible.
        float topPos = -(_contentRectTransform.anchoredPosition.y - Threshold);
        float botPos = -(_contentRectTransform.anchoredPosition.y + Screen.height + Threshold);

        return childPos <= topPos && childPos >= botPos;
    }
}
