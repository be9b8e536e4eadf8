/*
 * Tests drive the static classTWAIN API against the DSM with Module1's code underneath. xUnit
 * builds a new instance for each test, so every test starts with Initialization (asserted to
 * return 0) and ends with CloseScan and then Exit. The "TWAIN" collection keeps these tests from
 * running in parallel with each other, since the state they touch is static. The acquisition test
 * writes BMP pages and points the DSM at their folder through an environment variable. The unsafe
 * tests lay out TWAIN containers by hand in DSM memory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>classTWAIN through Module1's code against the stand-in DSM.</summary>
[Collection("TWAIN")]
public class TwainTests : IDisposable
{
    public TwainTests()
    {
        Assert.Equal(0, classTWAIN.Initialization(IntPtr.Zero));
    }

    public void Dispose()
    {
        classTWAIN.CloseScan();
        classTWAIN.Exit();
    }

    [Fact]
    public void ListsTheSourcesInOrder()
    {
        var names = new List<string>();
        // The list ends at the first index that gives IntPtr.Zero, and each pointer is read as an
        // ANSI string, so the asserted order is the order of the indices.
        for (int i = 0; classTWAIN.GetDataSourceName(i) != IntPtr.Zero; i++)
            names.Add(Marshal.PtrToStringAnsi(classTWAIN.GetDataSourceName(i)));
        Assert.Equal(new[] { "Business Card", "CANON DR-C125 TWAIN" }, names);
    }

    [Fact]
    public void OpensAndClosesASourceAndRefusesAnUnknownOne()
    {
        // Two sources are listed at indices 0 and 1, yet StartTWAIN accepts 1 and 2 and refuses 3.
        Assert.False(classTWAIN.StartTWAIN(3));
        Assert.True(classTWAIN.StartTWAIN(2));
        classTWAIN.CloseScan();
        Assert.True(classTWAIN.StartTWAIN(1));
    }

    [Fact]
    public void ACapabilityIsAcceptedAndAnotherRefused()
    {
        Assert.True(classTWAIN.StartTWAIN(2));
        Assert.True(classTWAIN.Set_TW_XResolution(300));
        // A value the DSM refuses comes back as false, not as an exception.
        Assert.False(classTWAIN.Set_TW_XResolution(1200));
        Assert.True(classTWAIN.Set_TW_PixelType(2));
        Assert.True(classTWAIN.Set_TW_Duplex(true));
    }

    [Fact]
    public void AcquiresTwoPagesEqualToTheirFiles()
    {
        string folder = Path.Combine(Path.GetTempPath(), "twain_pages_" + Guid.NewGuid().ToString("N"));
        // Seeds 0 and 3 put the 40×25 block at (10,10) and at (31,19), since 10+3·7=31 and
        // 10+3·3=19, so the two pages differ.
        string[] files = { TestImages.WritePage(folder, "page1.bmp", 0), TestImages.WritePage(folder, "page2.bmp", 3) };
        // The variable is set before StartTWAIN and is cleared in the finally block, so a later
        // test in the same process does not see it.
        Environment.SetEnvironmentVariable("TWAIN_STANDIN_PAGES", folder);
        try
        {
            Assert.True(classTWAIN.StartTWAIN(2));
            Assert.True(classTWAIN.ScanEnable(false));
            var pending = new List<bool>();
            foreach (string file in files)
            {
                Assert.True(classTWAIN.ScanGetImage(true));
                using (Image page = classTWAIN.GetImage("", 0, 0))
                using (Image expected = Image.FromFile(file))
                    Assert.True(TestImages.SamePixels(expected, page));
                classTWAIN.BitMapUnLockImage();
                pending.Add(classTWAIN.GetPendingStatus());
            }
            // With two files, the first page leaves one pending and the second leaves none.
            Assert.Equal(new[] { true, false }, pending);
            Assert.True(classTWAIN.ScanDisable());
        }
        finally
        {
            Environment.SetEnvironmentVariable("TWAIN_STANDIN_PAGES", null);
        }
    }

    [Fact]
    public unsafe void GetCurrentReadsEnumerationAndOneValueContainers()
    {
        uint handle = Module1._DSM_Alloc(64);
        // In an enumeration the item type sits at offset 0 and the current index at offset 6, and
        // the items start at 14. UINT16 item 2 therefore lies at 14+2·2=18.
        byte* container = (byte*)Module1._DSM_LockMemory(handle);
        *(ushort*)container = 4;           // TWTY_UINT16
        *(uint*)(container + 6) = 2;       // current index
        *(ushort*)(container + 14 + 4) = 600;
        TW_CAPABILITY cap = new TW_CAPABILITY { ConType = 4, hContainer = handle };
        ushort value = 0;
        Assert.True(Module1.getcurrent(&cap, &value));
        Assert.Equal(600, value);

        *(ushort*)container = 1;           // TWTY_INT16 in a one-value container
        *(short*)(container + 2) = -12;
        // ConType 5 is a one-value container, whose item sits at offset 2 after the item type.
        cap.ConType = 5;
        short signed = 0;
        Assert.True(Module1.getcurrent(&cap, &signed));
        Assert.Equal(-12, signed);
        // The INT16 item read through a ushort pointer is asserted to fail.
        Assert.False(Module1.getcurrent(&cap, &value));
        Module1._DSM_Free((int)handle);
    }

    [Fact]
    public unsafe void Fix32ToFloatAddsTheFractionToANegativeWhole()
    {
        TW_FIX32 fix = new TW_FIX32 { Whole = -1, Frac = 32768 };
        // FIX32 is Whole + Frac/65536, so −1 + 32768/65536 = −0.5.
        Assert.Equal(-0.5f, Module1.FIX32ToFloat(&fix));
    }
}
