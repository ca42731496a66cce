/*
 * Watches for a network connection and raises OnKill each time one is found. Run starts a
 * repeating WorkerProcessor job that calls RunPing, and RunPing checks the adapters through
 * DetectInternet. Kill stops the current job. DetectInternet can also be called directly, and it
 * logs the first adapter it accepts.
 */
using System;
using System.Net.NetworkInformation;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Services;

namespace Evvetia.Print.Client.Core.Services
{
    public class PingService: IPingService
    {
        private readonly ILogger _logger;

        public PingService(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Starts with an empty handler so RunPing can raise it when there are no subscribers.
        /// </summary>
        public event Action OnKill = () => { };

        /// <summary>
        /// Replaced on each Run, so Kill acts only on the most recently started job.
        /// </summary>
        private WorkerProcessor _processor = new WorkerProcessor();

        private void RunPing()
        {
            if (DetectInternet())
                OnKill();
        }

        public void Kill()
        {
            try
            {
                // Only a running job is broken off, and any exception while stopping it is
                // swallowed.
                if (_processor.InProgress)
                    _processor.BreakProcess();
            }
            catch { }
        }

        public void Run()
        {
            try
            {
                _processor = new WorkerProcessor();
                // RunPing is passed with 30 and true as the job's arguments. A failure to start is
                // logged, not thrown.
                _processor.RunCircleProcess(new WorkerCircleProcessorArg(RunPing, 30, true));
            }
            catch (Exception e)
            {
                _logger.Error(e, true);
            }
        }

        public bool DetectInternet()
        {
            foreach (var netI in NetworkInterface.GetAllNetworkInterfaces())
                foreach (var addr in netI.GetIPProperties().GatewayAddresses)
                    if (addr.Address.ToString() != "0.0.0.0")
                        if (netI.OperationalStatus.ToString().Equals("Up", StringComparison.InvariantCultureIgnoreCase))
                        {
                            _logger.Info($"Найдено сетевое подключение:{Environment.NewLine}" +
                                         $"Наименование: {netI.Description}{Environment.NewLine}" +
                                         $"Статус: {netI.OperationalStatus.ToString()}{Environment.NewLine}"+
                                         $"Скорость: {(netI.Speed / 1000000).ToString("#,000")} Mbps");
                            return true;
                        }

            return false;
        }

    }
}
