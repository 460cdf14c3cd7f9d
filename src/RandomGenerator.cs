/*
 * Serves random integers from precomputed tables that are replayed in a cycle instead of drawing
 * fresh values on each call. Initialize must run first: it builds one 100-entry table for each
 * percentage from 1 to 100, while a 255-entry table for each distinct (min, max) range is created
 * on the first Random call for that range.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomGenerator {

	
	public class RandomContainer
	{
		private int[]	m_iRandomDatas;				// Random Values
		private int		m_iCurIndex;				// Random Value Index

		/// <summary>
		/// Values come from Unity's integer Random.Range, whose upper bound is exclusive, so a (1,
		/// 7) table holds numbers 1 to 6.
		/// </summary>
		public RandomContainer(int p_iOffset, int p_iMin, int p_iMax)
		{
            m_iRandomDatas = new int[m_MaxContainerSize];

			for (int i = 0; i < m_MaxContainerSize; ++i)
				m_iRandomDatas[i] = UnityEngine.Random.Range(p_iMin, p_iMax);

			m_iCurIndex = p_iOffset;
		}

        public RandomContainer(int p_iOffset, int p_iPercent)
        {
            m_iRandomDatas = new int[100];

            for (int i = 0; i < 100; ++i)
            {
                // The first p_iPercent slots become 1 and the rest 0, so for 30 the table has
                // thirty 1s among 100 entries and every full cycle of 100 calls returns exactly
                // thirty 1s.
                if (p_iPercent-- > 0)
                    m_iRandomDatas[i] = 1;
                else m_iRandomDatas[i] = 0;
            }

            shuffle(ref m_iRandomDatas);
            shuffle(ref m_iRandomDatas);

            m_iCurIndex = p_iOffset;
        }

		public int Random()
		{
			// The index advances before the read, so a table with offset 0 first returns slot 1,
			// and slot 0 is only reached after wrapping.
			++m_iCurIndex;

            if (m_iCurIndex >= m_iRandomDatas.Length)
				m_iCurIndex = 0;

            return m_iRandomDatas[m_iCurIndex];
		}

        void shuffle(ref int[] array)
        {
            int n = array.Length;
            while (n > 1)
            {
                int k = UnityEngine.Random.Range(0, array.Length);
                --n;
                int temp = array[n];
                array[n] = array[k];
                array[k] = temp;
            }
        }
	};

    private const int m_MaxContainerSize = 255;
	private Dictionary<KeyValuePair<int, int>, RandomContainer> m_RadomContainers;
    private Dictionary<int, RandomContainer> m_RadomPercentContainers;

    public void Initialize()
    {
        m_RadomContainers = new Dictionary<KeyValuePair<int, int>, RandomContainer>();
        m_RadomPercentContainers = new Dictionary<int, RandomContainer>();

        // Init Radom Percent
        for (int i = 1; i < 101; ++i)
        {
            m_RadomPercentContainers.Add(i, new RandomContainer(0, i));
        }
    }

    /// <summary>
    /// Add Random Container
    /// </summary>
    private void AddRandomContainer(int p_iMin, int p_iMax)
    {
        // The start offset is drawn from 0 to 253, so each new table begins at a random point in
        // its cycle.
        m_RadomContainers.Add(new KeyValuePair<int, int>(p_iMin, p_iMax), new RandomContainer(UnityEngine.Random.Range(0, 254), p_iMin, p_iMax));
    }

    /// <summary>
    /// Random Number
    /// </summary>
    public int Random(int p_iMin, int p_iMax)
    {
        KeyValuePair<int, int> p = new KeyValuePair<int, int>(p_iMin, p_iMax);

        if (m_RadomContainers.ContainsKey(p) == false)
        {
            AddRandomContainer(p_iMin, p_iMax);
        }

        return m_RadomContainers[p].Random();
    }

    /// <summary>
    /// Random RandomPercent
    /// </summary>
	public int RandomPercent(int p_iPercent)
	{
		// Zero returns 0 at once; values above 100 are clamped to the 100 table, which always
		// returns 1, and negative values return 0.
		if (p_iPercent == 0)	return 0;

		if (m_RadomPercentContainers.ContainsKey(p_iPercent) == false)
		{
			if (p_iPercent > 100)   p_iPercent = 100;
			else    return 0;
		}

		return m_RadomPercentContainers[p_iPercent].Random();
	}
}
