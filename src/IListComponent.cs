/// <summary>
/// A list of IconButtons: a button's click reaches Click(int) with the button's key.
/// </summary>
public interface IListComponent
{
    void Open();
    void Close();
    void Click(string value);
    void Click(int value);
}
