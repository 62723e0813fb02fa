// Stands in for the club-insight prediction library's result type (namespace smartsg); the program only holds it.
namespace smartsg
{
    public class PredsgResult
    {
    }
}
