/*
 * Tests framework pieces that need no shared game start, and each test builds its own objects. The
 * pieces are a task queue advanced only by explicit Tick calls, a signal context started through
 * ContextUtils with a counting start command, number, Chinese-numeral and time helpers, rotation
 * of the error log file, and the defaults of an app-info config. TestModel.Instance lives for the
 * whole process, so the context test zeroes its counter before starting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.bribevex.Common;
using com.bribevex.Context;
using strange.extensions.signal.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void The_task_queue_runs_delayed_and_looped_actions_in_game_time()
        {
            // The looped action runs once as soon as it is registered, as the first assertion
            // shows, while the two delayed actions wait for ticks.
            var queue = new TaskQueueManager();
            var calls = new List<string>();
            queue.DelayAction(() => calls.Add("delay"), 0.5f);
            queue.LoopAction(() => calls.Add("loop"), 0.25f, true, "group");
            queue.DelayAction(() => calls.Add("grouped"), 0.1f, "group");
            Assert.Equal(new[] { "loop" }, calls);

            // Five frames of 1/60 s add up to about 0.083 s. That is short of the 0.1 s grouped
            // delay and the 0.25 s loop period, so nothing more fires.
            for (var frame = 0; frame < 5; ++frame)
            {
                queue.Tick(1 / 60f);
            }
            Assert.Equal(new[] { "loop" }, calls);

            // 26 more frames bring the total to 31/60 ≈ 0.517 s. That passes 0.1 s, so grouped
            // fires once; 0.25 and 0.5 s, so the loop fires twice more for three in all; and 0.5
            // s, so the delay fires once.
            for (var frame = 5; frame < 31; ++frame)
            {
                queue.Tick(1 / 60f);
            }
            Assert.Equal(3, calls.FindAll(call => call == "loop").Count);
            Assert.Single(calls.FindAll(call => call == "grouped"));
            Assert.Single(calls.FindAll(call => call == "delay"));

            // StopGroup drops both tasks tagged "group". The ungrouped delay has already fired, so
            // a further second of ticks leaves the five calls unchanged.
            queue.StopGroup("group");
            for (var frame = 0; frame < 60; ++frame)
            {
                queue.Tick(1 / 60f);
            }
            Assert.Equal(5, calls.Count);
        }

        [Fact]
        public void A_conditional_task_waits_for_its_condition()
        {
            var queue = new TaskQueueManager();
            var ready = false;
            var done = 0;
            // This overload takes a predicate instead of a time. A one-second tick with the flag
            // false runs nothing, and once the flag is true the action runs exactly once across
            // two zero-length ticks.
            queue.DelayAction(() => ++done, () => ready, "wait");
            queue.Tick(1);
            Assert.Equal(0, done);
            ready = true;
            queue.Tick(0);
            queue.Tick(0);
            Assert.Equal(1, done);
        }

        public class TestStartSignal : Signal
        {
        }

        public class TestSignalManager : Singleton<TestSignalManager>
        {
        }

        /// <summary>
        /// Counts start-command runs in Starts; the lifecycle hooks are empty.
        /// </summary>
        public class TestModel : Singleton<TestModel>, IModelSingleton
        {
            public int Starts;
            public void Init() { }
            public void Clear() { }
            public void OnLoadData() { }
            public void OnHumanLoginBefore() { }
            public void OnHumanLogin() { }
            public void OnHumanLoginAfter() { }
            public void AfterEnterHallScene() { }
            public void Tick(float deltaTimeInSecond) { }
        }

        public class TestStartCommand : CommandBase
        {
            /// <summary>
            /// Filled by the context's injection binder before Execute runs, with the instance
            /// passed to MapBindings.
            /// </summary>
            [Inject]
            public TestModel Model { get; set; }

            public override void Execute()
            {
                Model.Starts++;
            }
        }

        public class TestContext : SignalMVCSContext<TestStartSignal>
        {
            public TestContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void MapBindings()
            {
                // Binds the signal manager and model singletons and makes TestStartCommand the
                // command run when the context starts.
                MapBindings<TestSignalManager, TestModel, TestStartCommand>(TestSignalManager.Instance, TestModel.Instance);
            }
        }

        public class TestRoot : ContextRoot<TestRoot, TestContext>
        {
            private void Awake()
            {
                // The context is built in Awake, with the root itself as its view.
                Context = new TestContext(this);
            }
        }

        [Fact]
        public void A_context_started_through_ContextUtils_injects_its_model_and_starts_once()
        {
            EngineLoop.Reset();
            var parent = new GameObject("Game");
            TestModel.Instance.Starts = 0;

            var root = ContextUtils.StartContext<TestRoot>(parent.transform, TestModel.Instance);

            Assert.Same(root, TestRoot.Instance);
            Assert.Contains(TestModel.Instance, ContextUtils.AllModelSingletons);
            // The start command has run exactly once during StartContext. Dispatching the start
            // signal again below leaves the count at 1, so it does not run a second time.
            Assert.Equal(1, TestModel.Instance.Starts);
            root.Context.InjectionBinder.GetInstance<TestStartSignal>().Dispatch();
            Assert.Equal(1, TestModel.Instance.Starts);
            Assert.Same(TestModel.Instance, root.Context.InjectionBinder.GetInstance<TestModel>());
        }

        [Fact]
        public void Utilities_keep_ints_numbers_and_times_exact()
        {
            // 16777217 is 2^24 + 1, the first int a float cannot hold, and int.MaxValue - 1 also
            // comes back unchanged, so MinMax keeps int precision at both sizes.
            Assert.Equal(16777217, 16777217.MinMax(0, int.MaxValue));
            Assert.Equal(int.MaxValue - 1, (int.MaxValue - 1).MinMax(0, int.MaxValue));
            Assert.Equal("一百二十三", StringUtils.ArabNumberToChn(123));
            // 10005 reads with a single 零 standing for the skipped thousands, hundreds and tens
            // places.
            Assert.Equal("一万零五", StringUtils.ArabNumberToChn(10005));
            // DateTime.Now converted and divided by 1000 must fall within a second of the
            // pre-server timestamp, so that timestamp is in seconds and the conversion is in
            // milliseconds.
            Assert.InRange(SystemTimeManager.GetTimeStampBeforeGetServerTime() - SystemTimeManager.ConvertDateTimeToUTC(DateTime.Now) / 1000, -1, 0);

            var time = new SystemTimeManager();
            // Server time is set to noon today, in milliseconds.
            time.ServerTime = time.GetStartTimeOfToday() + 12 * SystemTimeManager.MilliSecondsPerHour;
            // The expected answers fit the next time of day still ahead, wrapping to tomorrow. At
            // noon 15:00 is 3 hours ahead; with 9:00 and 8:00 both past, 8:00 tomorrow comes
            // first.
            Assert.Equal(TimeSpan.FromHours(15), time.GetNearestTime(new List<TimeSpan> { TimeSpan.FromHours(8), TimeSpan.FromHours(20), TimeSpan.FromHours(15) }));
            Assert.Equal(TimeSpan.FromHours(8), time.GetNearestTime(new List<TimeSpan> { TimeSpan.FromHours(9), TimeSpan.FromHours(8) }));
        }

        [Fact]
        public void An_error_log_past_one_megabyte_moves_to_a_numbered_file()
        {
            // Reading the instance makes sure LogManager exists before Debug.LogError is called.
            Assert.NotNull(Singleton<LogManager>.Instance);
            var dir = Path.Combine(Application.persistentDataPath, "log");
            Directory.CreateDirectory(dir);
            // Error logs left by earlier runs are removed, so exactly one numbered file can
            // appear.
            foreach (var old in Directory.GetFiles(dir, "Error*.log"))
            {
                File.Delete(old);
            }
            // 1048577 bytes is one mebibyte plus one, just over the limit.
            File.WriteAllText(Path.Combine(dir, "Error.log"), new string('x', 1048577));

            Debug.LogError("one more line");

            // The pattern with the underscore matches only numbered files, not Error.log itself.
            var rotated = Directory.GetFiles(dir, "Error_*.log");
            Assert.Single(rotated);
            Assert.Contains("one more line", File.ReadAllText(rotated[0]));
        }

        [Fact]
        public void An_app_list_without_this_package_answers_the_defaults()
        {
            // One config is default-built, and the other lists only a different bundle ID; after
            // Init both must answer the defaults.
            foreach (var config in new[] { new AppInfoConfig(), JsonUtility.FromJson<AppInfoConfig>("{\"_appMap\":[{\"BundleID\":\"other.app\"}]}") })
            {
                config.Init();
                Assert.Equal(0, config.GetAppRedTime());
                Assert.Equal(string.Empty, config.Parameters());
                Assert.False(config.IsUpdateByBrowser());
                Assert.False(config.IsForceUpdate());
            }
        }
    }
}
