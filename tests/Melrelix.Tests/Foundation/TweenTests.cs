/*
 * Checks the tween system. Chained segments on one target run in turn and each completes once.
 * Boolean properties switch only at the end. A newer tween on the same property takes it over, and
 * removeAllTweens drops pending completions. Engine steps advance tweens too. Target exposes its
 * fields through FloatProperty and BooleanProperty getter and setter pairs, which the tweens read
 * and write.
 */
using System.Collections.Generic;
using ActionLib.Motion;
using ActionLib.Motion.Easing;
using ActionLib.Motion.Properties;
using Xunit;

namespace Melrelix.Tests.Foundation
{
    public class TweenTests
    {
        private class Target
        {
            public static readonly FloatProperty<Target> VALUE = new FloatProperty<Target>(t => t.value, (t, v) => t.value = v);
            public static readonly FloatProperty<Target> OTHER = new FloatProperty<Target>(t => t.other, (t, v) => t.other = v);
            public static readonly BooleanProperty<Target> FLAG = new BooleanProperty<Target>(t => t.flag, (t, v) => t.flag = v);
            public float value;
            public float other;
            public bool flag;
        }

        [Fact]
        public void segmentsRunInTurnAndCompleteOnce()
        {
            var manager = new TweenManager();
            var target = new Target();
            var log = new List<string>();
            // Three 100 ms segments: VALUE goes from 0 to 10, then a pure delay whose completion
            // sets value to 50, then VALUE goes from that value to 100.
            manager.tween(target, 100, Target.VALUE, 10f, Linear.easeNone)
                   .onComplete(() => log.Add("in"))
                   .tween(100)
                   .onComplete(() => target.value = 50)
                   .tween(100).easing(Linear.easeNone).add(Target.VALUE, 100)
                   .onComplete<Target>(t => log.Add("out " + t.value));

            manager.update(50);
            Assert.Equal(5f, target.value, 3);
            // At 150 ms the first segment has ended at 10 and logged "in", and the delay is
            // halfway through.
            manager.update(100);
            Assert.Equal(10f, target.value, 3);
            Assert.Equal(new[] { "in" }, log);
            // The pure delay ends at 200 ms; the last segment starts from the value set then.
            manager.update(100);
            // At 250 ms the last segment is 50 ms in: 50 + (100 − 50) × 0.5 = 75.
            Assert.Equal(75f, target.value, 3);
            manager.update(50);
            manager.update(50);
            // At 350 ms the chain has ended at 100, its typed onComplete has received the target,
            // and no tweens of the target remain.
            Assert.Equal(new[] { "in", "out 100" }, log);
            Assert.False(TweenManager.hasAnyTweensOf(target));
        }

        [Fact]
        public void booleanKeepsItsStartUntilTheTweenEnds()
        {
            var manager = new TweenManager();
            var target = new Target { flag = true };
            manager.tween(target, 100, Target.FLAG, false, Linear.easeNone);
            // Halfway through, flag keeps its start value; it turns false only when the 100 ms are
            // over.
            manager.update(50);
            Assert.True(target.flag);
            manager.update(50);
            Assert.False(target.flag);
        }

        [Fact]
        public void newerTweenTakesOverItsPropertyAndRemovalDropsCompletion()
        {
            var manager = new TweenManager();
            var target = new Target();
            var log = new List<string>();
            manager.tween(target).duration(100).easing(Linear.easeNone).add(Target.VALUE, 100).onComplete(() => log.Add("old"));
            // This tween takes VALUE over from the first one. At 50 ms value is halfway to −100,
            // and the first tween's "old" completion never runs.
            manager.tween(target, 100, Target.VALUE, -100f, Linear.easeNone).onComplete(() => log.Add("new"));
            manager.tween(target, 100, Target.OTHER, 10f, Linear.easeNone).onComplete(() => log.Add("other"));
            manager.update(50);
            Assert.Equal(-50f, target.value, 3);
            Assert.Equal(5f, target.other, 3);

            // Removing every tween of the target stops them mid-way. other stays at 5, and no
            // completion fires on the next update.
            TweenUtil.removeAllTweens(target);
            manager.update(100);
            Assert.Empty(log);
            Assert.Equal(5f, target.other, 3);
        }

        [Fact]
        public void engineTweensAdvanceWithEngineSteps()
        {
            var engine = new ActionLib.Engine.Core.Engine(null);
            var target = new Target();
            bool completed = false;
            // 30 forced steps bring value to 30 of 60, half of the 1000 ms. Each step therefore
            // advances engine tweens by about 1000/60 ms.
            engine.tween(target, 1000, Target.VALUE, 60f, Linear.easeNone).onComplete(() => completed = true);
            engine.doStepsForce(30);
            Assert.Equal(30f, target.value, 1);
            engine.doStepsForce(30);
            Assert.True(completed);
        }
    }
}
