/*
 * Contract that gives a unique card count on demand and announces changes through
 * CardCountUpdated.
 */
using System;

namespace CombatTraining
{
    public interface IUniqueCardCountProvider
    {
        event EventHandler<CardCountUpdatedEventArgs> CardCountUpdated;

        int GetUniqueCardCount();
    }
}
