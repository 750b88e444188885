using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The claw game's meta jobs (C15 to C26), from the start as the program joins them.
public class ClawMetaJobTests : GameTest
{
	public override void Dispose()
	{
		DataPortal.stop();
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, null);
		base.Dispose();
	}

	// Runs frames (letting background calls answer) until the condition holds.
	static bool run_until(Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++) { Engine.frame(); Thread.Sleep(5); }
		return done();
	}

	[Fact]
	public void C23_game_events_reach_the_data_portal_signed_and_its_signed_answer_is_accepted()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, "http://localhost:" + port + "/");
		DataPortal.start();
		lock (DataPortal.Packets) DataPortal.Packets.Clear();
		Singleton<Metrics>.Instance = new Metrics();

		start_claw_game();
		// The lobby's show is tracked; going to the background sends the buffered events.
		Engine.broadcast("OnApplicationPause", true);
		Assert.True(run_until(() => { lock (DataPortal.Packets) return DataPortal.Packets.Any(p => p.Contains("EnterMachineSelectionScreen")); }));

		// The portal's signed answer to a packet is checked and accepted.
		GCMetricsServerCall.StatusCode status = (GCMetricsServerCall.StatusCode)(-1);
		GCMetricsServerCall call = new GCMetricsServerCall(7);
		call.m_call_finished = c => status = ((GCMetricsServerCall)c).Status;
		Assert.True(call.send_data_to_server("{\"header\":{},\"events_block\":[]}", "advertiser"));
		Assert.True(run_until(() => (int)status >= 0));
		Assert.Equal(GCMetricsServerCall.StatusCode.Success, status);
	}
}
