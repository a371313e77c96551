/*
 * Runs the N5101A card session end to end: finding and opening a card, register reads and writes,
 * streaming, bit-file configuration, flash updates, and U1 image XML under different cultures.
 * Each test runs inside WithCard, which opens a session on the first discovered card and always
 * closes it. Flash tests build an update stream with UpdateFileOf before the session opens, and
 * then hand it to BeginUpdateFlash.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.Runtime;
using Agilent.BasebandStudio.Visa;
using Xunit;

/// <summary>
/// The N5101A card stack as HwSystem and the fading program join it: N5101AExplorer over the plug-in loader
/// (N5101A.Runtime) and the Pci plug-in, on the card stand-in (stubs/n5101a) with a fresh flash folder.
/// </summary>
public class CardTests
{
	/// <summary>
	/// The test runs between Open and Close, so it must not close the session itself.
	/// </summary>
	private static void WithCard(Action<N5101ASession> test)
	{
		ResourceList cards = N5101AExplorer.Discover();
		// With no card found, the test stops here, before cards[0] would be indexed.
		Assert.NotEqual(0, cards.Count);
		N5101ASession session = N5101AExplorer.Find(cards[0].Name).CreateSession();
		session.Open();
		try
		{
			test(session);
		}
		finally
		{
			// Runs in finally so the card is released even when an assertion inside the test
			// throws.
			session.Close();
		}
	}

	/// <summary>
	/// An FPGA bit file: the preamble, a design name field and the configuration data field.
	/// </summary>
	private static MemoryStream BitFile(params byte[] data)
	{
		MemoryStream file = new MemoryStream();
		// Fixed leading 18 bytes of the file, copied as they stand.
		file.Write(new byte[] { 0x00, 0x09, 0x0F, 0xF0, 0x0F, 0xF0, 0x0F, 0xF0, 0x0F, 0xF0, 0x00, 0x00, 0x01, (byte)'a', 0, 2, (byte)'x', 0 }, 0, 18);
		// The data field's length is four bytes with only the last one set, so data must be
		// shorter than 256 bytes.
		file.Write(new byte[] { (byte)'e', 0, 0, 0, (byte)data.Length }, 0, 5);
		file.Write(data, 0, data.Length);
		// Rewound so the reader starts at the first byte.
		file.Position = 0;
		return file;
	}

	[Fact]
	public void DiscoveredCardKeepsTheTestRegister()
	{
		WithCard(session =>
		{
			session.TestRegister = 12345;
			Assert.Equal(12345u, session.TestRegister);
		});
	}

	[Fact]
	public void U2RegisterReadsBackWhatWasWritten()
	{
		WithCard(session =>
		{
			session.WriteU2Register(0x61, 0x123456789ABCul);
			Assert.Equal(0x123456789ABCul, session.ReadU2Register(0x61));
			// Register 0 is outside the range WriteU2Register accepts.
			Assert.Throws<ArgumentOutOfRangeException>(() => session.WriteU2Register(0, 1));
		});
	}

	[Fact]
	public void StreamToU2LandsAtTheStartAddress()
	{
		WithCard(session =>
		{
			// The start address 0x4004 goes into register 0x8300. The second and third values are
			// then expected 4 addresses apart, at 0x4008 and 0x400C.
			session.WriteU2Register(0x8300, 0x4004);
			Assert.True(session.StreamToU2(new ulong[] { 11, 22, 33 }, TimeSpan.FromSeconds(10)));
			Assert.Equal(22ul, session.ReadU2Register(0x4008));
			Assert.Equal(33ul, session.ReadU2Register(0x400C));
		});
	}

	[Fact]
	public void ConfigureU2LoadsTheConfigurationDataOfABitFile()
	{
		WithCard(session =>
		{
			// 13 bytes of data: the image must be padded to whole qwords to be taken.
			MemoryStream image = BitFile(0xFF, 0xFF, 0xFF, 0xFF, 0xAA, 0x99, 0x55, 0x66, 0x20, 0x00, 0x00, 0x00, 0x00);
			session.ConfigureU2(image, (int)image.Length);
			// Sixteen zero bytes carry none of BitFile's fields, and the session refuses them with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => session.ConfigureU2(new MemoryStream(new byte[16]), 16));
		});
	}

	[Fact]
	public void ConfigureU2WithoutSyncWordFailsWithInitDeasserted()
	{
		WithCard(session =>
		{
			// Same as the previous test's image without the four bytes 0xAA 0x99 0x55 0x66. The
			// card then reports InitDeasserted with a fixed message.
			MemoryStream image = BitFile(0xFF, 0xFF, 0xFF, 0xFF, 0x20, 0x00, 0x00, 0x00);
			N5101AException e = Assert.Throws<N5101AException>(() => session.ConfigureU2(image, (int)image.Length));
			Assert.Equal(N5101AError.InitDeasserted, e.ErrorCode);
			Assert.Equal("INIT deasserted", e.Message);
		});
	}

	[Fact]
	public void NewCardHasNoBarCode()
	{
		WithCard(session => Assert.Equal("", session.Flash.UtilityArea.BarCode));
	}

	/// <summary>A flash update file holding the one image.</summary>
	static MemoryStream UpdateFileOf(N5101AU1Image image)
	{
		MemoryStream update = new MemoryStream();
		// The image element is wrapped in a U1Images root, so the update holds exactly one image.
		XmlTextWriter writer = new XmlTextWriter(update, Encoding.UTF8);
		writer.WriteStartElement("U1Images");
		image.ToXml(writer);
		writer.WriteEndElement();
		// Flush moves the writer's buffered text into the stream before it is rewound.
		writer.Flush();
		update.Position = 0;
		return update;
	}

	[Fact]
	public void FlashUpdateWritesEachImageIntoItsSlot()
	{
		DateTime created = new DateTime(2003, 9, 10, 12, 30, 0);
		N5101AU1Image image = new N5101AU1Image(created, N5101AU1ImageVoltage._1_2V, N5101AU1ImageMode.ElectronicTestCard, new byte[] { 1, 2, 3, 4, 5 });
		MemoryStream update = UpdateFileOf(image);

		WithCard(session =>
		{
			session.EndUpdateFlash(session.BeginUpdateFlash(update, null));
			// The slot is found by voltage and mode, the same pair the image was created with.
			Assert.Equal(created, session.Flash.U1Images.Find(N5101AU1ImageVoltage._1_2V, N5101AU1ImageMode.ElectronicTestCard).CreationTime);
		});
	}

	[Fact]
	public void WaitForAppSignalWithoutAnEdgeTimesOut()
	{
		WithCard(session => Assert.False(session.WaitForAppSignalFromU2(2, TimeSpan.FromMilliseconds(100))));
	}

	[Fact]
	public void U1ImageSavedUnderOneCultureLoadsUnderAnother()
	{
		// The thread's culture is saved here and restored in finally, so later code on this thread
		// is unaffected.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		MemoryStream file = new MemoryStream();
		N5101AU1Image image = new N5101AU1Image();
		try
		{
			// Written under de-DE and read under en-US, so the creation time must round-trip
			// whatever the culture's date format.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
			// An image without bytes, as the default constructor makes one.
			new N5101AU1Image(new DateTime(2003, 9, 10, 12, 30, 0), N5101AU1ImageVoltage._1_2V, N5101AU1ImageMode.ElectronicTestCard, null).ToXml(writer);
			writer.Flush();
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			file.Position = 0;
			image.FromXml(new XmlTextReader(file));
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
		Assert.Equal(new DateTime(2003, 9, 10, 12, 30, 0), image.CreationTime);
		// An image made with null bytes reads back with Length 0.
		Assert.Equal(0, image.Length);
	}

	[Fact]
	public void FlashUpdateWithAnImageForNoSlotFailsAtEnd()
	{
		// Voltage value 7 matches no slot, so the update has nowhere to write the image.
		N5101AU1Image image = new N5101AU1Image(DateTime.Now, (N5101AU1ImageVoltage)7, N5101AU1ImageMode.Production, new byte[] { 1 });
		MemoryStream update = UpdateFileOf(image);

		WithCard(session =>
		{
			IAsyncResult result = session.BeginUpdateFlash(update, null);
			// The operation completes within 10 s. The failure surfaces only from EndUpdateFlash,
			// not from BeginUpdateFlash.
			Assert.True(result.AsyncWaitHandle.WaitOne(10000));
			Assert.ThrowsAny<Exception>(() => session.EndUpdateFlash(result));
		});
	}
}
