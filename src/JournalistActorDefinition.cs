/// <summary>
/// Holds an actor's identity string and an integer order as public fields.
/// </summary>
public class JournalistActorDefinition
{
    public string Identity;
    public int Order;
}
