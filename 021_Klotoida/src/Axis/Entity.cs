/*
 * Serializable base class whose only state is the entityType tag, which the subclasses here set in
 * their constructors.
 */
using System;

namespace Klotoida.Axis
{
    [Serializable]
    public abstract class Entity
    {

        public EntityType entityType;

        public Entity()
        {

        }
    }

    
}
