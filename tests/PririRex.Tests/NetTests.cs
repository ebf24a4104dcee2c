/*
 * Drives the network layer in the running game. A loopback session between a host and a joining
 * NetPlay carries a character's state, and one particle of each kind, from the host's character
 * array and particle manager into the joiner's. A finder rebuilt from its own packet is checked to
 * steer as the sent one does. The Arena choice is run on two NetPlay copies through hosting,
 * joining, quitting from the pause menu and starting again. The two session tests each set
 * PRIRIREX_NET_PORT to a port of their own before any session is made, and they close their
 * sessions in finally blocks, so a failed assertion does not leave them open.
 */
using System;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using PririRex;
using PririRex.CharClasses;
using PririRex.Net;
using PririRex.Particles;
using Xunit;

namespace PririRex.Tests
{
    /// <summary>
    /// In the shared Game collection, so these tests run one at a time with the other tests that
    /// use the same game fixture and the Game1 globals.
    /// </summary>
    [Collection("Game")]
    public class NetTests
    {
        readonly GameFixture fixture;

        public NetTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Writes a particle with its own NetWrite and returns the raw bytes, so a sent particle
        /// and a received one can be compared byte for byte.
        /// </summary>
        static byte[] Packet(Particle p)
        {
            PacketWriter writer = new PacketWriter();
            p.NetWrite(writer);
            return writer.TakeBytes();
        }

        /// <summary>
        /// The size field is not public, so it is read by reflection to be compared with startSize
        /// below.
        /// </summary>
        static float Size(Particle p)
        {
            return (float)typeof(Particle).GetField("size", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
        }

        // Loopback delivers at once but not within the same call, so the session is pumped until
        // the packet is there.
        static void WaitForData(NetPlay netPlay)
        {
            // Gives up after 200 tries of 5 ms, about a second, and returns either way. A packet
            // that never comes then shows as failed assertions, not as a hang.
            for (int i = 0; i < 200 && !netPlay.netSession.LocalGamers[0].IsDataAvailable; i++)
            {
                Thread.Sleep(5);
                netPlay.netSession.Update();
            }
        }

        [Fact]
        public void ACharacterAndEveryParticleKindReachTheOtherPlayerUnchanged()
        {
            // Set before Create and Join, and apart from the 31472 that the Arena test uses.
            Environment.SetEnvironmentVariable("PRIRIREX_NET_PORT", "31471");
            fixture.Run(() =>
            {
                NetPlay host = new NetPlay();
                NetPlay joiner = new NetPlay();
                // Host and joiner are wired by hand, with hosting and joined set directly instead
                // of through HostOrJoin.
                host.netSession = NetworkSession.Create();
                host.hosting = true;
                joiner.netSession = NetworkSession.Join();
                joiner.joined = true;
                try
                {
                    // Only slot 0 is filled on each side: the host's player, and the joiner's copy
                    // of it.
                    Character[] hostChars = new Character[24];
                    Character[] joinerChars = new Character[24];
                    Character sent = hostChars[0] = new Character(new Vector2(321.5f, 654.25f), Game1.charDefs[0], 0, 0);
                    // The joiner's copy starts at the origin, so a location that matches after the
                    // update can only have come from the packet.
                    joinerChars[0] = new Character(Vector2.Zero, Game1.charDefs[0], 0, 0);
                    sent.Trajectory = new Vector2(-200f, 35.5f);
                    sent.Face = CharDir.Left;
                    sent.SetAnim("run");
                    sent.AnimFrame = 2;
                    sent.HP = 37;
                    sent.keyLeft = true;
                    sent.keyAttack = true;

                    Vector2 loc = new Vector2(100.5f, 200f);
                    Vector2 traj = new Vector2(-50f, 25.5f);
                    // One particle of every kind sent. A kind the receiver cannot rebuild fails on
                    // the count or on the type check below.
                    Particle[] kinds =
                    {
                        new Blood(loc, traj, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2),
                        new BloodDust(loc, traj, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2),
                        new Bullet(loc, traj, 0),
                        new Fire(loc, traj, 1.5f, 2),
                        new Fog(loc),
                        new Heat(loc, traj, 1.5f),
                        new Hit(loc, traj, 0, 1),
                        new MuzzleFlash(loc, traj, 1.5f),
                        new Rocket(loc, traj, 0),
                        new Shockwave(loc, true, 1.5f),
                        new Smoke(loc, traj, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2),
                        new Spit(loc, traj, 0, 1),
                        new Frost(loc, traj, 1.5f),
                        new SmallLeaf(loc),
                        new Mote(loc, 0.5f, 0.25f, 1f, 0.75f),
                        new Goo(loc),
                        new Snow(loc),
                        new Bomb(loc, traj, 0),
                        new MultiMote(loc, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2f, traj, -traj, true),
                        new Spiral(loc, traj, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2),
                        new BlastWave(loc, traj, 0),
                        new Star(loc, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2f, traj, -traj, true),
                        new FairyTwinkle(loc, traj, 0),
                        new ThornShot(loc, traj, 0),
                        new Finder(loc, traj, 0),
                        new Webs(loc, traj, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2),
                        new WebShot(loc, traj, 0),
                        new HitPlayers(loc, traj, 0, 1),
                        new SparkleMote(loc, 0.5f, 0.25f, 1f, 0.75f, 1.5f, 2f, traj, -traj, true)
                    };
                    // A null sprite batch is enough, as nothing is drawn in this test.
                    ParticleManager hostPMan = new ParticleManager(null);
                    ParticleManager joinerPMan = new ParticleManager(null);
                    foreach (Particle p in kinds)
                    {
                        // The host sends only what its player (character 0) made.
                        p.Owner = 0;
                        hostPMan.AddParticle(p);
                    }

                    // Set as the Arena choice leaves it (the Arena test asserts Arena after
                    // joining) before either side updates.
                    Game1.gameType = GameType.Arena;
                    host.netSession.Update();
                    // The host's update sends its characters and particles. The joiner's update,
                    // once the data is there, reads them into joinerChars and joinerPMan.
                    host.netGame.Update(hostChars, hostPMan);
                    WaitForData(joiner);
                    joiner.netGame.Update(joinerChars, joinerPMan);

                    Character got = joinerChars[0];
                    Assert.Equal(sent.Location, got.Location);
                    Assert.Equal(sent.Trajectory, got.Trajectory);
                    Assert.Equal(CharDir.Left, got.Face);
                    Assert.Equal("run", got.AnimName);
                    Assert.Equal(2, got.AnimFrame);
                    Assert.Equal(37, got.HP);
                    // Only the keys that were set come back true. Right and jump stay false, so
                    // each key state arrives on its own.
                    Assert.True(got.keyLeft && got.keyAttack && !got.keyRight && !got.keyJump);

                    // The loop below pairs sent and received particles by index, so they must
                    // arrive one for one and in the order they were added.
                    Assert.Equal(kinds.Length, joinerPMan.Particles.Count);
                    for (int i = 0; i < kinds.Length; i++)
                    {
                        // The class made stands for the type code; every field after it must
                        // come back the same.
                        Particle received = joinerPMan.Particles[i];
                        Assert.Equal(kinds[i].GetType(), received.GetType());
                        // [2..] drops the first two bytes, the packet type and the particle type.
                        // From the third byte on, the received particle, written again, must match
                        // the sent one exactly, so any field lost or rounded differently fails
                        // here.
                        Assert.Equal(Packet(kinds[i])[2..], Packet(received)[2..]);
                        // A received mote, star or flake grows and shrinks from the size it
                        // rolled, as the sender's does.
                        FieldInfo startSize = received.GetType().GetField("startSize", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Only kinds that declare a startSize field are checked. For the rest,
                        // GetField returns null.
                        if (startSize != null)
                            Assert.Equal(Size(received), (float)startSize.GetValue(received));
                    }
                    // A received spit is tinted in one of its three colour columns, as the
                    // sender's is.
                    Assert.InRange(joinerPMan.Particles.Find(p => p is Spit).Flag, 1, 3);
                }
                finally
                {
                    // In finally, so both sessions are disposed even when an assertion has thrown.
                    host.netSession.Dispose();
                    joiner.netSession.Dispose();
                }
            });
        }

        [Fact]
        public void AReceivedFinderHeadsForTheSameFlowerAsTheSendersFinder()
        {
            // The start's script puts its two flowers on the map in the first update.
            fixture.Run(() => fixture.Game.StartSelectedLevel("start"));
            // One step runs that first update. Without it, neither finder would have a flower to
            // pick.
            fixture.Step(1);
            fixture.Run(() =>
            {
                // Starts still at (100, 100), so the trajectory compared below is only what each
                // finder's one update gives it.
                Finder sent = new Finder(new Vector2(100f, 100f), Vector2.Zero, 0);
                PacketReader reader = new PacketReader();
                // The finder's fields follow the packet type, its type and Background.
                reader.Fill(Packet(sent)[3..]);
                Finder got = new Finder(reader);

                ParticleManager pMan = new ParticleManager(null);
                // Both finders step with the same frame time, map, manager and characters, so a
                // difference in trajectory can only come from what each one holds.
                Game1.FrameTime = 1f / 60f;
                sent.Update(Game1.FrameTime, Game1.map, pMan, Game1.Characters);
                got.Update(Game1.FrameTime, Game1.map, pMan, Game1.Characters);
                // Equal trajectories after one step mean the received finder turned toward the
                // same target as the sent one.
                Assert.Equal(sent.trajectory, got.trajectory);
            });
        }

        [Fact]
        public void ArenaOnTwoCopiesHostsJoinsAndStartsBothGamesAgainOnceLeft()
        {
            // A port of its own, apart from the packet test's 31471, set before any session is
            // made.
            Environment.SetEnvironmentVariable("PRIRIREX_NET_PORT", "31472");
            NetPlay host = new NetPlay();
            NetPlay joiner = new NetPlay();
            // The game's own NetPlay and time step are kept, to be put back in finally, since the
            // menu steps below point Game1.netPlay at host.
            NetPlay gamesOwn = Game1.netPlay;
            bool fixedTimeStep = fixture.Game.IsFixedTimeStep;
            // One manager and two character arrays, shared by both starts of the arena.
            ParticleManager pMan = new ParticleManager(null);
            Character[] hostChars = new Character[24];
            Character[] joinerChars = new Character[24];
            try
            {
                fixture.Run(() =>
                {
                    TestPad.Attach(fixture.Game);
                    // One update a frame, or a slow frame's catch-up moves the menu twice.
                    fixture.Game.IsFixedTimeStep = false;
                });
                // What choosing Arena on two copies does: the first hosts, the second joins, and
                // both start the arena.
                Action startArena = () =>
                {
                    // The first HostOrJoin finds no session and hosts. The update after it is what
                    // makes hosting true.
                    host.netConnect.HostOrJoin(fixture.Game);
                    host.Update(hostChars, pMan);
                    Assert.True(host.hosting);

                    // gameType is reset to Solo before each side's update, so the Arena asserted
                    // after it must come from that update: first the joiner's on joining, then the
                    // host's on seeing the joiner.
                    Game1.gameType = GameType.Solo;
                    joiner.netConnect.HostOrJoin(fixture.Game);
                    joiner.Update(joinerChars, pMan);
                    Assert.True(joiner.joined);
                    Assert.Equal(GameType.Arena, Game1.gameType);

                    Game1.gameType = GameType.Solo;
                    host.Update(hostChars, pMan);
                    Assert.Equal(GameType.Arena, Game1.gameType);
                    // Both sessions wait in the Lobby state once the join is done.
                    Assert.Equal(NetworkSessionState.Lobby, host.netSession.SessionState);
                    Assert.Equal(NetworkSessionState.Lobby, joiner.netSession.SessionState);

                    // The joined player plays character 1; the host sees it where it moved.
                    joinerChars[1] = new Character(new Vector2(777f, 333f), Game1.charDefs[0], 1, 1);
                    // The host's slot 1 starts at the origin, so (777, 333) there can only come
                    // from the joiner's packet.
                    hostChars[1] = new Character(Vector2.Zero, Game1.charDefs[0], 1, 1);
                    joiner.Update(joinerChars, pMan);
                    WaitForData(host);
                    host.Update(hostChars, pMan);
                    Assert.Equal(new Vector2(777f, 333f), hostChars[1].Location);
                };
                fixture.Run(startArena);

                // Both quit to the title: the game's menu acts on the game's own NetPlay, and the
                // other copy's menu makes the same call.
                fixture.Run(() =>
                {
                    // Pointing Game1.netPlay at host makes the pause menu's quit act on host.
                    Game1.netPlay = host;
                    Game1.Menu.Pause();
                });
                // The menu's repeat wait left from the last choice runs out first.
                fixture.Step(16);
                // Quit is two items below the pause menu's first, the same place the save test
                // reaches with Down(1) to Save and Down(1) again.
                TestPad.Down(fixture, 2);
                // A wait of 0 adds no frames after the press, so the check below sees the state
                // just after quitting.
                TestPad.Press(fixture, TestPad.A, 0);
                fixture.Run(() =>
                {
                    // Quitting clears the session and both flags, which lets the second startArena
                    // host afresh.
                    Assert.True(host.netSession == null && !host.hosting && !host.joined);
                    joiner.netConnect.Leave();
                });
                // Arena again on both starts afresh.
                fixture.Run(startArena);
                fixture.Run(() =>
                {
                    // Both leave, so the next part begins with no session on either side.
                    host.netConnect.Leave();
                    joiner.netConnect.Leave();
                });

                // One copy chooses Arena, backs out with B and plays alone; a second copy that
                // then chooses Arena finds no one and hosts, and the first stays in its game.
                fixture.Run(() =>
                {
                    Game1.netPlay = host;
                    // The main menu on host, then the same 16 frames for the repeat wait to run
                    // out.
                    Game1.GameMode = GameModes.Menu;
                });
                fixture.Step(16);
                // Four down from the main menu's first item is Arena. Choosing it with no one else
                // around makes host host.
                TestPad.Down(fixture, 4);
                TestPad.Press(fixture, TestPad.A);
                fixture.Run(() => Assert.True(host.hosting));
                // B backs out of the Arena wait with no frames after it, so the next block runs at
                // once.
                TestPad.Press(fixture, TestPad.B, 0);
                fixture.Run(() =>
                {
                    // NewGame stands for the first copy playing alone. joiner, as the second copy,
                    // then finds no session to join and hosts its own.
                    fixture.Game.NewGame();
                    joiner.netConnect.HostOrJoin(fixture.Game);
                    joiner.Update(joinerChars, pMan);
                    Assert.True(joiner.hosting);
                });
                // Three frames later the first copy must still be Solo, not drawn into Arena by
                // the joiner's new session.
                fixture.Step(3);
                fixture.Run(() => Assert.Equal(GameType.Solo, Game1.gameType));
            }
            finally
            {
                fixture.Run(() =>
                {
                    // Both copies leave whatever failed, and Game1.netPlay and the time step are
                    // put back for the tests that follow.
                    host.netConnect.Leave();
                    joiner.netConnect.Leave();
                    Game1.netPlay = gamesOwn;
                    fixture.Game.IsFixedTimeStep = fixedTimeStep;
                });
            }
        }
    }
}
