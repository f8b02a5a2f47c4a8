using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;
using Xunit;

namespace Belratia.Tests
{
    public class TableTests
    {
        [Fact]
        public void RowsAreKeyedByFirstCellAndEmptyCellsReadAsZero()
        {
            var table = new Excel<AccountExp>();
            // The header row only names the columns. Rows are keyed by their first cell, and the
            // empty prestige cell in row 1 reads 0.
            Assert.True(table.SetData("level\texp\tprestige\theroType\r\n1\t100\t\t2\r\n2\t250\t5\t3\r\n"));

            Assert.Equal(2, table.Items.Count);
            Assert.False(table.Items.ContainsKey("level"));
            Assert.Equal(100, table.Items["1"].exp);
            Assert.Equal(0, table.Items["1"].prestigeExp);
            Assert.Equal("2", table.Items["2"].id);
            Assert.Equal(3, table.Items["2"].heroType);
        }

        [Fact]
        public void RowsThatFailTheirFillAreLeftOutAndTheLoadReportsIt()
        {
            var table = new Excel<AccountExp>();
            // These rows fail their fill, so none of them is kept and SetData returns false.
            Assert.False(table.SetData("level\texp\n1\t100\n"));
            Assert.Empty(table.Items);
        }
    }

    public class DriverTests
    {
        class Recorder : State
        {
            public readonly List<string> log;
            readonly string name;
            public Recorder(string name, List<string> log) { this.name = name; this.log = log; }
            protected override void OnQueue() { log.Add("queue " + name); }
            protected override void OnEnter(State prev) { log.Add("enter " + name); }
            protected override void OnLeave(State next) { log.Add("leave " + name); }
        }

        class Job : Step
        {
            readonly string name; readonly List<string> log; readonly float length;
            public Job(string name, List<string> log, float length) { this.name = name; this.log = log; this.length = length; }
            protected override void OnEnter() { log.Add("start " + name); }
            protected override void OnUpdate(float deltaTime) { if (timer >= length) finished = true; }
            protected override void OnLeave() { log.Add("end " + name); }
        }

        [Fact]
        public void SwitchQueuesAndTheNextUpdateSwitchesInOrder()
        {
            var log = new List<string>();
            var driver = new StateDriver();
            // Key 0 holds no state; switching to it leaves the current state with nothing entered.
            driver.Set(0, null);
            driver.Set(1, new Recorder("a", log));
            driver.Set(2, new Recorder("b", log));

            // Switch only queues the change: current stays null until the next Update, and final
            // is the last state queued.
            driver.Switch(1);
            driver.Switch(2);
            Assert.Null(driver.current);
            Assert.Equal(2, driver.final.key);

            driver.Update(0.5f);
            // One Update plays both queued switches in order, so a is entered and left before b.
            Assert.Equal(new[] { "queue a", "queue b", "enter a", "leave a", "enter b" }, log);
            Assert.Same(driver.Get(2), driver.current);
            // b's timer takes the whole 0.5 of the Update in which it was entered.
            Assert.Equal(0.5f, driver.current.timer);

            driver.Switch(0);
            driver.Update(0.1f);
            Assert.Null(driver.current);
            Assert.Null(driver.final);
            Assert.Equal("leave b", log[log.Count - 1]);
        }

        [Fact]
        public void StepsRunOneAfterAnotherAndClearDropsThem()
        {
            var log = new List<string>();
            var driver = new StepDriver();
            var first = new Job("1", log, 1f);
            var second = new Job("2", log, 1f);
            driver.Add(first);
            driver.Add(second);
            Assert.Same(second, driver.final);

            // 0.6 + 0.6 = 1.2 reaches job 1's length of 1. Job 2 does not start in the Update that
            // ends job 1.
            driver.Update(0.6f);
            driver.Update(0.6f);
            Assert.Equal(new[] { "start 1", "end 1" }, log);
            driver.Update(0.2f);
            Assert.Same(second, driver.current);

            // Clear drops job 2 without calling its OnLeave, so "end 2" never appears.
            driver.Clear();
            driver.Update(5f);
            Assert.Null(driver.current);
            Assert.Null(driver.final);
            Assert.Equal(new[] { "start 1", "end 1", "start 2" }, log);
        }
    }

    public class AccountSetTests
    {
        [Fact]
        public void AnAccountStaysUntilItsLastReferenceIsReleased()
        {
            var set = new AccountSet<AccountHead>();
            // Two references to the same id return one shared object.
            var a = set.Refrence(7);
            var b = set.Refrence(7);
            Assert.Same(a, b);
            Assert.Equal(7u, a.id);

            // After the first release the account is still held by b.
            set.Release(a);
            Assert.Same(a, set.Find(7));
            set.Release(b);
            Assert.Null(set.Find(7));
            Assert.Equal(0, set.itemNum);
        }
    }
}
