/// <summary>
/// A panel that can be shown and hidden; SlideInAndOutPanel forwards to it.
/// </summary>
public interface IShowable
{
    void Show();
    void Hide();
}
