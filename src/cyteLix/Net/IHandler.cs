/*
 * Contract for objects that take a NetPacket and return a bool.
 */
namespace cyteLix.Net
{
    public interface IHandler
    {
        bool Handler(NetPacket packet);
    }
}
