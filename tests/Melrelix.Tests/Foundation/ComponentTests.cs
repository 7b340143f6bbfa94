/*
 * Checks the Component lifecycle under ActionLib's Engine. A component added to a live parent is
 * initialized at once, and children added during the parent's onInitialize come before children
 * attached earlier. Steps update only updatable components and carry on when components are
 * removed or added mid-update. Removal disposes children first and allows re-adding. A paused
 * engine skips frame updates while doStepsForce still steps. Probe writes each lifecycle call into
 * a log shared with the test, which compares it as an ordered list.
 */
using System;
using System.Collections.Generic;
using ActionLib.Engine.Core;
using Xunit;

namespace Melrelix.Tests.Foundation
{
    public class ComponentTests
    {
        /// <summary>
        /// Writes name-tagged init, update and dispose entries to the shared log. Its optional
        /// hooks let a test add or remove components from inside the lifecycle.
        /// </summary>
        private class Probe : Component
        {
            private readonly string _name;
            private readonly List<string> _log;
            public Action initializeAction;
            public Action updateAction;

            public Probe(string name, List<string> log, bool updatable = true)
            {
                _name = name;
                _log = log;
                isUpdatable = updatable;
            }

            protected override void onInitialize()
            {
                _log.Add(_name + ".init");
                initializeAction?.Invoke();
            }

            protected override void onUpdate()
            {
                _log.Add(_name + ".update");
                updateAction?.Invoke();
            }

            protected override void onDispose()
            {
                // Appends " detached" when parent is already null. No expected log contains it, so
                // the tests require parent to still be set while onDispose runs.
                _log.Add(_name + ".dispose" + (parent == null ? " detached" : ""));
            }
        }

        [Fact]
        public void addingToLiveParentInitializesAtOnce()
        {
            var log = new List<string>();
            var engine = new ActionLib.Engine.Core.Engine(null);
            var entity = new Probe("entity", log, false);
            var early = new Probe("early", log);
            entity.addComponent(early);
            var inner = new Probe("inner", log);
            entity.initializeAction = () => entity.addComponent(inner);
            // early was attached while the entity had no engine, so it stays uninitialized until
            // the entity joins one.
            Assert.False(early.isInitialized);

            engine.addComponent(entity);

            // entity initializes first. inner, added inside entity's onInitialize, is initialized
            // within that call, so it comes ahead of early, which was attached before.
            Assert.Equal(new[] { "entity.init", "inner.init", "early.init" }, log);
            Assert.Same(engine, early.engine);
            Assert.Same(entity, early.parent);
        }

        [Fact]
        public void stepUpdatesOnlyUpdatableAndSurvivesRemovalMidUpdate()
        {
            var log = new List<string>();
            var engine = new ActionLib.Engine.Core.Engine(null);
            var once = new Probe("once", log);
            var killer = new Probe("killer", log);
            var victim = new Probe("victim", log);
            var idle = new Probe("idle", log, false);
            var late = new Probe("late", log);
            // once removes itself during its own update. Its dispose must follow immediately, and
            // the step must still go on to killer.
            once.updateAction = () => once.removeSelf();
            // On the first step killer removes victim before victim's turn comes and adds late,
            // which initializes at once. Clearing the hook keeps the second step from repeating
            // this.
            killer.updateAction = () =>
            {
                engine.removeComponent(victim);
                engine.addComponent(late);
                killer.updateAction = null;
            };
            engine.addComponent(once);
            engine.addComponent(killer);
            engine.addComponent(victim);
            engine.addComponent(idle);
            // Drops the init entries so the log holds only what the two steps produce.
            log.Clear();

            engine.doStepsForce(2);

            // idle never appears because it is not updatable. victim is disposed without ever
            // being updated, and late is first updated on step two.
            Assert.Equal(new[]
            {
                "once.update", "once.dispose", "killer.update", "victim.dispose", "late.init",
                "killer.update", "late.update",
            }, log);
            Assert.True(once.isDisposed);
            Assert.Null(once.parent);
        }

        [Fact]
        public void removalDisposesChildrenAndAllowsReAdding()
        {
            var log = new List<string>();
            var engine = new ActionLib.Engine.Core.Engine(null);
            var entity = new Probe("entity", log, false);
            var child = new Probe("child", log);
            entity.initializeAction = () => entity.addComponent(child);
            engine.addComponent(entity);

            entity.removeSelf();
            // The second removeSelf must change nothing: the log holds a single dispose per
            // component.
            entity.removeSelf();
            Assert.Equal(new[] { "entity.init", "child.init", "child.dispose", "entity.dispose" }, log);
            Assert.True(entity.isDisposed && child.isDisposed);
            // Disposal resets isInitialized and parent, which is what lets the same objects be
            // added again below.
            Assert.False(entity.isInitialized || child.isInitialized);
            Assert.Null(child.parent);

            log.Clear();
            // Re-adding runs entity's onInitialize again, which re-adds child. One forced step
            // then updates child but not the non-updatable entity.
            engine.addComponent(entity);
            engine.doStepsForce(1);
            Assert.Equal(new[] { "entity.init", "child.init", "child.update" }, log);
            Assert.False(entity.isDisposed);
        }

        [Fact]
        public void pausedEngineSkipsFramesButNotForcedSteps()
        {
            var log = new List<string>();
            var events = new List<string>();
            ActionLib.Engine.Core.Engine engine = null;
            GameThread.invoke(() =>
            {
                engine = new ActionLib.Engine.Core.Engine(null);
                engine.addComponent(new Probe("probe", log));
                engine.pauseEvent += sender => events.Add("pause");
                engine.resumeEvent += sender => events.Add("resume");
                engine.start();
            });
            GameThread.waitFrames(3);
            int running = GameThread.invoke(() =>
            {
                engine.pause();
                return log.Count;
            });
            GameThread.waitFrames(3);
            GameThread.invoke(() =>
            {
                Assert.True(engine.isPaused);
                Assert.Equal(running, log.Count);
                // While paused, doStepsForce still updates, adding exactly two log entries.
                engine.doStepsForce(2);
                Assert.Equal(running + 2, log.Count);
                engine.resume();
            });
            GameThread.waitFrames(3);
            GameThread.invoke(() => engine.stop());

            Assert.True(running >= 4);
            // After resume there must be at least five entries beyond running: the two forced
            // steps plus at least one per waited frame.
            Assert.True(log.Count >= running + 5);
            Assert.Equal(new[] { "pause", "resume" }, events);
        }
    }
}
