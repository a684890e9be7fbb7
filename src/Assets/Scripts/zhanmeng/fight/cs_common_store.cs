using System.Collections;

/// <summary>
/// 通用对象缓存池：初始化时预先创建一批对象，Get 取出（不够时再创建），Set 放回，UnInit 全部销毁
/// </summary>
public class cs_common_store
{
    public delegate object FnCreate(object vObject);
    public delegate void FnDestroy(object vObject, object vInstanceObject);

    private ArrayList m_pStore;
    private object m_Object;
    private FnCreate m_FnCreate;
    private FnDestroy m_FnDestroy;

    public void Init(int i32CacheNum, object vObject, FnCreate vFnCreate, FnDestroy vFnDestroy)
    {
        m_pStore = new ArrayList();
        m_Object = vObject;
        m_FnCreate = vFnCreate;
        m_FnDestroy = vFnDestroy;

        for (int i = 0; i < i32CacheNum; i++)
        {
            m_pStore.Add(m_FnCreate(m_Object));
        }
    }

    public object Get()
    {
        if (m_pStore.Count == 0)
        {
            return m_FnCreate(m_Object);
        }

        object vInstanceObject = m_pStore[m_pStore.Count - 1];
        m_pStore.RemoveAt(m_pStore.Count - 1);
        return vInstanceObject;
    }

    public void Set(object vInstanceObject)
    {
        if (vInstanceObject == null || m_pStore.Contains(vInstanceObject))
        {
            return;
        }
        m_pStore.Add(vInstanceObject);
    }

    public void UnInit()
    {
        if (m_pStore == null)
        {
            return;
        }
        for (int i = 0; i < m_pStore.Count; i++)
        {
            if (m_FnDestroy != null)
            {
                m_FnDestroy(m_Object, m_pStore[i]);
            }
        }
        m_pStore.Clear();
        m_pStore = null;
        m_FnCreate = null;
        m_FnDestroy = null;
        m_Object = null;
    }
}
