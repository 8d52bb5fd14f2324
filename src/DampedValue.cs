/// <summary>
/// A ring buffer of the last samples of a value, used to damp it: Push adds a sample (replacing
/// the oldest), Get returns the newest, GetAverage the mean of all kept samples. Initialize sets
/// the number of samples and fills them; Reset fills them again.
/// </summary>
public abstract class DampedValue<T>
{
    private T[] m_samples = new T[1];
    private int m_newest;

    public void Initialize(int capacity)
    {
        Initialize(capacity, default(T));
    }

    public void Initialize(int capacity, T value)
    {
        m_samples = new T[capacity < 1 ? 1 : capacity];
        m_newest = 0;
        Reset(value);
    }

    public int GetCapacity()
    {
        return m_samples.Length;
    }

    public void Reset(T value)
    {
        for (int i = 0; i < m_samples.Length; i++)
        {
            m_samples[i] = value;
        }
    }

    public void SetAll(T value)
    {
        Reset(value);
    }

    public void Push(T value)
    {
        m_newest = (m_newest + 1) % m_samples.Length;
        m_samples[m_newest] = value;
    }

    /// <summary>
    /// Stores the value as the newest sample, moving on by one slot.
    /// </summary>
    public void SetAndForward(T value)
    {
        Push(value);
    }

    public T Get()
    {
        return m_samples[m_newest];
    }

    public T GetAverage()
    {
        return Scale(GetSum(), 1f / m_samples.Length);
    }

    protected T GetSum()
    {
        T sum = m_samples[0];
        for (int i = 1; i < m_samples.Length; i++)
        {
            sum = Add(sum, m_samples[i]);
        }
        return sum;
    }

    protected abstract T Add(T a, T b);

    protected abstract T Scale(T value, float factor);
}
