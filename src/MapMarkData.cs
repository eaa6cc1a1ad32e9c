using System.Collections.Generic;

/// <summary>
/// The own-team robots selected on the map as recipients of the next mark, in selection order.
/// </summary>
public class MapMarkData
{
    private static MapMarkData m_instance;
    private List<int> m_ownSide = new List<int>();

    public static MapMarkData Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MapMarkData();
            }
            return m_instance;
        }
    }

    public void AddOwnSide(int robotId)
    {
        if (!m_ownSide.Contains(robotId))
        {
            m_ownSide.Add(robotId);
        }
    }

    public void RemoveOwnSide(int robotId)
    {
        m_ownSide.Remove(robotId);
    }

    public void ClearOwnSide()
    {
        m_ownSide.Clear();
    }

    public int GetOwnSideCount()
    {
        return m_ownSide.Count;
    }

    public int GetIndex(int i)
    {
        return m_ownSide[i];
    }
}
