using System;
using System.IO;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Xunit;

/// <summary>
/// The hardware-system wizards' card jobs on stand-in cards of their own (the fifth and the sixth,
/// which the AuxIO cable joins): the flash update that the N5101A add wizards offer with the update
/// file embedded in HwSystem, and the AuxIO cable test of the dual-card verify wizard.
/// </summary>
[Collection("Fading program")]
public class StandInDataTests
{
	static StandInDataTests()
	{
		if (int.Parse(Environment.GetEnvironmentVariable("N5101A_SIM_CARDS") ?? "1") < 6)
			Environment.SetEnvironmentVariable("N5101A_SIM_CARDS", "6");
	}

	[Fact]
	public void FlashUpdateFromTheEmbeddedFileBringsTheCardPastTheU1UpgradeCheck()
	{
		N5101AResource card = N5101AExplorer.Find("5,0");
		N5101ASession session = card.CreateSession();
		session.Open();
		try
		{
			N5101AFlashU1Image slot = session.Flash.U1Images.Find(N5101AU1ImageVoltage._1_2V, N5101AU1ImageMode.ElectronicTestCard);
			slot.EndWriteImage(slot.BeginWriteImage(new N5101AU1Image(new DateTime(2003, 9, 10), N5101AU1ImageVoltage._1_2V, N5101AU1ImageMode.ElectronicTestCard, new byte[] { 1 })));
			Assert.True(N5101A_HwSystem.NeedToUpgradeU1Image(card));

			// As N5101A_HwSystem_UpdateFlashForm runs it.
			using (Stream update = typeof(N5101A_HwSystem).Assembly.GetManifestResourceStream("Agilent.BasebandStudio.HwSystem.U1_FLASH_33MHz_9-11-03_ProdOnly.hg1"))
				session.EndUpdateFlash(session.BeginUpdateFlash(update, null));
		}
		finally
		{
			session.Close();
		}
		Assert.False(N5101A_HwSystem.NeedToUpgradeU1Image(card));
	}

	[Fact]
	public void AuxIOCableTestPassesBetweenTheCardsTheCableJoins()
	{
		Assert.True(N5101ATests.TestAuxIOCable(N5101AExplorer.Find("5,0"), N5101AExplorer.Find("6,0")));
	}
}
