/*
 * Runs registered data-upgrade steps when the app version is newer than the version recorded with
 * the stored data. Each Updater names the version it upgrades from and to, as strings compared in
 * the numeric form given by RAHelper.ParseVersion. UpdaterManager collects steps through Add and,
 * in Update, runs them in ascending From order, stopping at the first step that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.App
{
    public abstract class Updater
    {
        public string FromVersion { get; set; }
        public double From { get { return RAHelper.ParseVersion(FromVersion); } }

        public string ToVersion { get; set; }
        public double To { get { return RAHelper.ParseVersion(ToVersion); } }

        public Updater(string fromVersion, string toVersion)
        {
            FromVersion = fromVersion;
            ToVersion = toVersion;
        }

        /// <summary>
        /// The base step reports failure, so a subclass that does not override this halts the
        /// chain.
        /// </summary>
        public virtual bool Update()
        {
            return false;
        }
    }

    public class UpdaterManager
    {
        RAApp _app;

        public List<Updater> Updaters { get; set; }

        public UpdaterManager(RAApp app)
        {
            _app = app;

            Updaters = new List<Updater>();
        }

        public void Add(Updater updater)
        {
            Updaters.Add(updater);
        }

        public bool Update()
        {
            // Stays true when no upgrade is needed or no steps are registered, so those cases
            // count as success.
            bool re = true;
            double recordVersion = RAHelper.ParseVersion(_app.RecordVersion);

            if (RAHelper.ParseVersion(_app.Version) > recordVersion)
            {
                RALogger.Debug("Update from {0} to {1}", _app.RecordVersion, _app.Version);

                if (Updaters != null && Updaters.Count > 0)
                {
                    // Steps older than the recorded version are skipped. For example, with a
                    // record of 1.2 and steps from 1.0, 1.5 and 1.2, the ones from 1.2 and 1.5 run
                    // in that order. OrderBy is stable, so steps with equal From keep the order
                    // they were added.
                    var list = from element in Updaters where element.From >= recordVersion orderby element.From select element;
                    var sortList = list.ToList();
                    foreach (var updater in sortList)
                    {
                        RALogger.Debug("{0} {1} => {2}", updater.GetType().Name, updater.FromVersion, updater.ToVersion);
                        re = updater.Update();
                        if (!re)
                            break;
                    }
                }
            }
            else
                RALogger.Debug("Record Version {0}, App Version {1}", _app.RecordVersion, _app.Version);
            return re;
        }
    }
}
