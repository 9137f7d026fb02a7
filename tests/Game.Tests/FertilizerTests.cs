using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The fertilizers' health rules. Losing the level when the last one dies goes through
    // GameLogic.GameOver, which needs the game scene (tested with the host).
    public class FertilizerTests
    {
        [Fact]
        public void OnlyLivingFertilizersTakeDamageAndFirstAidHealsTheWeakest()
        {
            // A restart makes a new pair while the old one is destroyed only at the end of the frame.
            GameObject old = new GameObject("old");
            old.AddComponent<Fertilizer>();
            Fertilizer upper = new GameObject("upper").AddComponent<Fertilizer>();
            Fertilizer lower = new GameObject("lower").AddComponent<Fertilizer>();
            Object.Destroy(old);
            Fertilizer.Init();
            Assert.Equal(new[] { upper, lower }, Fertilizer.all);
            Assert.Equal(6, Fertilizer.GetCount());
            Assert.False(Fertilizer.CanRestore());

            for (int i = 0; i < 4; i++)
                Fertilizer.MakeDamage(0);
            Fertilizer.MakeDamage(1);
            Fertilizer.MakeDamage(2);
            Fertilizer.MakeDamage(-1);
            Assert.Equal(0, upper.GetHealth());
            Assert.Equal(2, lower.GetHealth());
            Assert.False(Fertilizer.CanAttack(0));
            Assert.True(Fertilizer.CanAttack(1));
            Assert.False(Fertilizer.CanAttack(2));
            Assert.False(Fertilizer.CanAttack(-1));
            Assert.Equal(1, Fertilizer.GetDeathFertilizerCount());

            Assert.Equal(3, Fertilizer.RestoreHealth());
            Assert.Equal(3, upper.GetHealth());
            Assert.Equal(1, Fertilizer.RestoreAllHealth());
            Assert.Equal(6, Fertilizer.GetCount());

            Object.Destroy(upper.gameObject);
            Object.Destroy(lower.gameObject);
            EngineHost.RunFrame(0f);
            Assert.Empty(Fertilizer.all);
        }
    }
}
