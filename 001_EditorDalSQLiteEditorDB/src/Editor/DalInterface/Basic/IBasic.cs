namespace Editor.DalInterface.Basic
{
    /// <summary>
    /// Common interface of the data-access classes.
    /// </summary>
    public interface IBasic
    {
    }
}
