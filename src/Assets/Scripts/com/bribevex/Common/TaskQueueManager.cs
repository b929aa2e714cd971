/*
 * Runs callbacks later, driven by Tick with elapsed game time rather than by timers of its own. A
 * task fires once after a delay, once when a condition becomes true, or repeatedly at an interval.
 * Tasks can carry a group name so that StopGroup removes them together. Nothing fires unless the
 * owner calls Tick every frame.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 任务队列管理器：按游戏时间延迟执行或循环执行，同一组的任务可以一起停止
    /// </summary>
    public class TaskQueueManager
    {
        private class TaskData
        {
            public Action Action;
            public float RemainTime;
            public float Interval;
            public Func<bool> Condition;
            public bool IsLoop;
            public string Group;
        }

        /// <summary>
        /// Tasks are kept in insertion order, and that is the order in which tasks that are due on
        /// the same Tick run.
        /// </summary>
        private readonly List<TaskData> _tasks = new List<TaskData>();

        /// <summary>
        /// delay秒后执行action
        /// </summary>
        public void DelayAction(Action action, float delay, string group = null)
        {
            _tasks.Add(new TaskData { Action = action, RemainTime = delay, Group = group });
        }

        /// <summary>
        /// 立即执行startAction，delay秒后执行completeAction
        /// </summary>
        public void DelayAction(Action startAction, Action completeAction, float delay, string group = null)
        {
            if (null != startAction)
            {
                startAction();
            }
            DelayAction(completeAction, delay, group);
        }

        /// <summary>
        /// condition成立时执行action
        /// </summary>
        public void DelayAction(Action action, Func<bool> condition, string group = null)
        {
            _tasks.Add(new TaskData { Action = action, Condition = condition, Group = group });
        }

        /// <summary>
        /// 每interval秒执行一次action，callInColumn为true时先立即执行一次
        /// </summary>
        public void LoopAction(Action action, float interval, bool callInColumn = false, string tag = null)
        {
            if (callInColumn)
            {
                action();
            }
            _tasks.Add(new TaskData { Action = action, RemainTime = interval, Interval = interval, IsLoop = true, Group = tag });
        }

        /// <summary>
        /// 停止一组任务
        /// </summary>
        public void StopGroup(string group)
        {
            // Group names are compared with ==, so StopGroup(null) removes every task that was
            // added without a group.
            _tasks.RemoveAll(task => task.Group == group);
        }

        public void Tick(float deltaTimeInSecond)
        {
            // The loop walks a snapshot, so actions may add or stop tasks while it runs; tasks
            // added during this Tick are first checked on the next Tick.
            foreach (var task in _tasks.ToArray())
            {
                // Skips tasks that an earlier action in this same Tick removed, for example with
                // StopGroup.
                if (!_tasks.Contains(task))
                {
                    continue;
                }

                task.RemainTime -= deltaTimeInSecond;
                // A condition task ignores time and fires on the first Tick where the condition
                // returns true. A timed task fires once RemainTime reaches 0 or below, so a delay
                // of 0 fires on the next Tick.
                if (null != task.Condition ? !task.Condition() : task.RemainTime > 0)
                {
                    continue;
                }

                if (task.IsLoop)
                {
                    // Any overshoot carries into the next period, and a task fires at most once
                    // per Tick. Example: interval 1 and RemainTime 0.3, a Tick of 0.7 leaves -0.4,
                    // the task fires, and RemainTime becomes 0.6. Math.Max stops an interval of 0
                    // from firing on every call without time passing.
                    task.RemainTime += Math.Max(task.Interval, deltaTimeInSecond);
                }
                else
                {
                    // A one-shot task leaves the queue before its action runs, so the action can
                    // queue the same work again and a throwing action is not retried.
                    _tasks.Remove(task);
                }

                // A failing action is logged and the loop goes on, so one bad task does not stop
                // the others.
                try
                {
                    if (null != task.Action)
                    {
                        task.Action();
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }
        }
    }
}
