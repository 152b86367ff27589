/*
 * Holds an empty helper class with no members.
 */
namespace Assets.Scripts
{
    class ArrayHelper
    {
    }
}
