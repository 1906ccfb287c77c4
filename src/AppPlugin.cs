/*
 * Wraps one account's work form and its hosting template window behind IPlugin2. Both are built in
 * the constructor, so the template holds the same FrmChoxeVn instance that Start, Stop and
 * ResetCount later drive.
 */
using System;
using System.Threading.Tasks;
using Obsalin.Shared;
using Obsalin.Shared.Extensions;
using ChoxeVn;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin
{
	public class AppPlugin : IPlugin2
	{
		public readonly Account Account;
		public readonly FrmChoxeVn FrmPlugin;
		public readonly FrmTemplate FrmTemplate;

		public AppPlugin(Account account, dynamic frmMenu)
		{
			Account = account;
			// FrmPlugin must be created first, because FrmTemplate takes it as a constructor
			// argument.
			this.FrmPlugin = new FrmChoxeVn(account ,frmMenu );
            this.FrmTemplate = new FrmTemplate(account ,frmMenu  , FrmPlugin);
		}

		public string Name()
        {
             return Account.Code + "​" + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return this.FrmTemplate;
        }

        public async Task Start()
        {
				this.FrmPlugin.Start();
        }
		
		public void Stop()
		{
			// Stopping closes the work form rather than pausing it.
			this.FrmPlugin.Close();

		}

		public void ResetCount()
		{
			this.FrmPlugin.ResetCount();
		}
	}
}
