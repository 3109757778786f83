/*
 * Adds Action listeners and pops one back out as an Action.
 */
using System;

namespace Util
{
    public interface IActionListenable
    {
        void AddActionListener(Action action);
        Action PopActionListener();
    }
}
