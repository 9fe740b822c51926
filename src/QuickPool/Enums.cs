/*
 * Pool settings: pooled object type, despawn behaviour, and flags that combine, for example
 * playOnSpawn|stopOnDespawn = 3.
 */
using System;

namespace QuickPool
{
    public enum PoolType { GameObject, AudioSource, ParticleSystem }
    public enum DespawnMode { Deactivate, Move }
    [Flags]
    public enum ComponentHandlingType { playOnSpawn = 1, stopOnDespawn = 2 }
}
