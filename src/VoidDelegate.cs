/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace game
{
    public delegate void VoidDelegate();
}
