public interface FocusGuardInterface
{
}
