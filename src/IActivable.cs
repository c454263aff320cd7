public interface IActivable
{
    bool Active { get; set; }
}
