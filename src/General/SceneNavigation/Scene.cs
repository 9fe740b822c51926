/*
 * Holds a factory for a scene's infrastructure and the instance it last built. Infrastructure
 * stays null until CreateInfrastucture runs, and each call replaces it with a new instance from
 * the factory without disposing the old one.
 */
using System;
using General.SceneNavigation.Interfaces;
using GameCore.Infrastructures.Interfaces;

namespace General.SceneNavigation
{
    public class Scene : IScene
    {
        public Scene(Func<IInfrastructure> infrastructureCreator)
        {
            InfrastructureCreator = infrastructureCreator;
        }

        public IInfrastructure Infrastructure { get; private set; }
        public Func<IInfrastructure> InfrastructureCreator { get; }

        public void CreateInfrastucture()
        {
            Infrastructure = InfrastructureCreator.Invoke();
        }
    }
}
