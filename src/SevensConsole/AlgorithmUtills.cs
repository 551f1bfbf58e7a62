namespace SevensConsole
{
    /// <summary>
    /// Базовый класс для вспомогаельных утилит алгоритма.
    /// </summary>
    public abstract class AlgorithmUtills
    {
        protected AlgorithmUtills() { }
    }
}
