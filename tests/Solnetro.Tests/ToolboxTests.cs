/*
 * Checks the general toolbox. It covers assembly metadata, the fixed German and US cultures, and
 * emptying a folder that holds read-only files. It tests the dirty flag's change events, run-once
 * disposal, range wrapping and the ObservableCollection extensions. It ends with lazy singleton
 * creation and the shared randomizer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xunit;

namespace Solnetro.Tests;

public class ToolboxTests
{
    [Fact]
    public void AsmInfoReadsTheMetadataOfTheLibrary()
    {
        Assert.Equal("support@example.com", AsmInfo.SupportEMail);
        Assert.Equal("Solnetro", AsmInfo.Title);
        Assert.Equal("Solnetro", AsmInfo.Product);
        Assert.Equal("Solnetro", AsmInfo.Company);
        Assert.False(string.IsNullOrEmpty(AsmInfo.Description));
        Assert.False(string.IsNullOrEmpty(AsmInfo.Copyright));
        Assert.NotNull(AsmInfo.Version);
    }

    [Fact]
    public void CulturesAreFixedGermanAndUsFormats()
    {
        // The German culture uses a comma as decimal separator and a dot to group thousands.
        Assert.Equal(1.5, double.Parse("1,5", Cultures.DeDE));
        Assert.Equal("1.234,5", 1234.5.ToString("N1", Cultures.DeDE));
        Assert.Equal("1,234.5", 1234.5.ToString("N1", Cultures.EnUS));
    }

    [Fact]
    public void ClearEmptiesTheFolderButKeepsIt()
    {
        var dir = Directory.CreateTempSubdirectory("solnetro-clear");
        File.WriteAllText(Path.Combine(dir.FullName, "a.txt"), "a");
        // The read-only attribute must not stop Clear from deleting the file.
        new FileInfo(Path.Combine(dir.FullName, "a.txt")).IsReadOnly = true;
        var sub = dir.CreateSubdirectory("sub").CreateSubdirectory("deeper");
        File.WriteAllText(Path.Combine(sub.FullName, "b.txt"), "b");

        Assert.True(dir.Clear());

        Assert.True(Directory.Exists(dir.FullName));
        Assert.Empty(dir.EnumerateFileSystemInfos());
        // Clear leaves the folder itself, so the test removes it here.
        dir.Delete();
    }

    [Fact]
    public void DirtyFlagNotifiesOnlyOnARealChange()
    {
        var obj = new DirtyObjectBase();
        var changed = new List<string>();
        obj.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        obj.IsDirty = true;
        // Setting the same value again raises no event, so only two notifications arrive.
        obj.IsDirty = true;
        Assert.True(obj.IsDirty);
        obj.IsDirty = false;

        Assert.Equal(new[] { "IsDirty", "IsDirty" }, changed);
    }

    private sealed class Resource : Disposable
    {
        /// <summary>
        /// Records the disposing argument of each Dispose(bool) call.
        /// </summary>
        public readonly List<bool> Calls = new();
        public bool Throws;

        protected override void Dispose(bool disposing)
        {
            Calls.Add(disposing);
            if (Throws)
                throw new InvalidOperationException();
        }
    }

    [Fact]
    public void DisposeRunsOnceAndDisposeRefClearsTheReference()
    {
        var resource = new Resource();
        resource.Dispose();
        resource.Dispose();
        // The second Dispose does not call Dispose(bool) again.
        Assert.Equal(new[] { true }, resource.Calls);

        var held = new Resource { Throws = true };
        var reference = held;
        // The exception thrown inside Dispose(bool) does not reach the caller, and the reference
        // is nulled anyway.
        Disposable.Dispose(ref reference);
        Assert.Null(reference);
        Assert.Equal(new[] { true }, held.Calls);
    }

    [Fact]
    public void NormalizeWrapsIntoTheRange()
    {
        // 370 - 360 = 10 and -10 + 360 = 350, while 360 itself stays, so the upper bound is kept.
        Assert.Equal(10, Number.Normalize(370, 0, 360));
        Assert.Equal(350, Number.Normalize(-10, 0, 360));
        Assert.Equal(360, Number.Normalize(360, 0, 360));
        // -190 + 360 = 170 lands inside -180 to 180.
        Assert.Equal(170.0, Number.Normalize(-190.0, -180.0, 180.0));
        // far outside the range one period no longer changes a float or a double
        Assert.Equal(280f, Number.Normalize(1e10f, 0f, 360f));
        Assert.Equal(80.0, Number.Normalize(-1e20, 0.0, 360.0));
        // A range with equal bounds has no width and is refused.
        Assert.Throws<ArgumentException>(() => Number.Normalize(1, 5, 5));
    }

    [Fact]
    public void ObservableCollectionHelpers()
    {
        var collection = new[] { 1, 2 }.ToObservableCollection();
        var events = 0;
        collection.CollectionChanged += (_, _) => events++;

        collection.AddRange(new[] { 3, 4, 5 });
        // AddRange raises one event per added item: three items, three events.
        Assert.Equal(3, events);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, collection);

        Assert.Equal(4, collection.Find(x => x > 3));
        // With no match, or a null predicate below, Find returns the default value.
        Assert.Equal(0, collection.Find(x => x > 9));
        Assert.Equal(0, collection.Find(null));
        Assert.Equal(new[] { 2, 4 }, collection.FindAll(x => x % 2 == 0));
        Assert.Empty(collection.FindAll(null));

        var sum = 0;
        collection.ForEach(x => sum += x);
        // A null action is ignored, so the sum stays 15.
        collection.ForEach(null);
        Assert.Equal(15, sum);
    }

    private sealed class Counted : Singleton<Counted>, ISingletonBase
    {
        /// <summary>
        /// Counts Initialize calls across all instances.
        /// </summary>
        public static int Initialized;

        public void Initialize() => Initialized++;

        public static Counted Get() => Instance;
    }

    [Fact]
    public void SingletonIsMadeOnFirstUseAndShared()
    {
        // This holds only while no other code has touched Counted.
        Assert.Equal(0, Counted.Initialized);
        // The first Get creates and initializes the instance, and later calls return the same
        // object.
        Assert.Same(Counted.Get(), Counted.Get());
        Assert.Equal(1, Counted.Initialized);

        var values = Enumerable.Range(0, 200).Select(_ => Randomizer.Next(5, 10)).ToList();
        // The upper bound is exclusive, so values run from 5 to 9.
        Assert.All(values, v => Assert.InRange(v, 5, 9));
        // More than one distinct value among 200 shows the results are not constant.
        Assert.True(values.Distinct().Count() > 1);
        Assert.InRange(Randomizer.NextDouble(), 0.0, 1.0);
        var bytes = new byte[64];
        Randomizer.NextBytes(bytes);
        // At least one nonzero byte shows the buffer was filled.
        Assert.Contains(bytes, b => b != 0);
    }
}
