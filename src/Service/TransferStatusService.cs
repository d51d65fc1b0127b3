/*
 * Stores and queries TransferStatus rows through a DbLayerContext supplied at construction. The
 * batch Save treats monitor serial number plus transfer type as the key: it updates a matching row
 * or adds a new one, checks both the database and entities the context already tracks, and commits
 * the batch with one SaveChanges. The lookup methods filter by monitor serial number or host name
 * together with a transfer type, and some also filter by TransferTypeId. Each returns a list that
 * is empty rather than null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class TransferStatusService : ITransferStatusService
    {
        private readonly DbLayerContext context;

        public TransferStatusService(DbLayerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Loads the whole TransferStatuses set into a new list.
        /// </summary>
        public List<TransferStatus> GetAll()
        {
            List<TransferStatus> list = new List<TransferStatus>();
            foreach (TransferStatus item in context.TransferStatuses)
            {
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Returns the first row with this id, or null when none exists.
        /// </summary>
        public TransferStatus GetById(long id)
        {
            TransferStatus transferStatus = null;
            var transferStatuses = context.TransferStatuses.Where(x => x.TransferStatusId == id);
            if (transferStatuses.Any())
            {
                transferStatus = transferStatuses.First();
            }

            return transferStatus;
        }

        /// <summary>
        /// Items whose TransferType is not Monitor are skipped and never saved. A null list skips
        /// SaveChanges, and the method returns true in every case.
        /// </summary>
        public bool Save(List<TransferStatus> items)
        {
            if (items != null)
            {
                foreach (TransferStatus transferStatus in items)
                {
                    if (transferStatus.TransferType == TransferType.Monitor)
                    {
                        // The match ignores TransferTypeId, so a status for a different transfer
                        // of the same monitor updates the same row.
                        var transferStatuses =
                            GetBySerialNumberAndTransferType(transferStatus.MonitorSerialNumber,
                                                             transferStatus.TransferType);
                        // An item added earlier in this batch is not in the database yet.
                        if (transferStatuses.Count == 0)
                        {
                            // Local holds the entities the context tracks, including ones added
                            // earlier in this loop. For example, take a batch with two Monitor
                            // items for serial A and no stored row: the first is added, and the
                            // second finds nothing in the database but finds the first here and
                            // updates it. One row is inserted, carrying the second item's values.
                            transferStatuses = context.TransferStatuses.Local.Where(x => x.MonitorSerialNumber == transferStatus.MonitorSerialNumber &&
                                                                                         x.TransferType == transferStatus.TransferType).ToList();
                        }

                        if (transferStatuses.Count > 0)
                        {
                            // Only the first match is updated, and only these four fields are
                            // copied onto it; its serial number and transfer type already agree
                            // with the incoming item.
                            var tmpTransferStatus = transferStatuses.First();
                            tmpTransferStatus.TransferTypeId = transferStatus.TransferTypeId;
                            tmpTransferStatus.HostName = transferStatus.HostName;
                            tmpTransferStatus.AckStatus = transferStatus.AckStatus;
                            tmpTransferStatus.StatusMessage = transferStatus.StatusMessage;
                        }
                        else
                        {
                            // The incoming instance itself becomes tracked, so a later item in the
                            // same batch can find it through Local.
                            context.TransferStatuses.Add(transferStatus);
                        }
                    }
                }

                // One SaveChanges after the loop writes all updates and inserts of the batch in a
                // single call.
                context.SaveChanges();
            }

            return true;
        }

        /// <summary>
        /// Returns every row for this serial number and transfer type; Save relies on an empty list
        /// meaning no stored row.
        /// </summary>
        public List<TransferStatus> GetBySerialNumberAndTransferType(string monitorSerialNumber,
                                                                     TransferType transferType)
        {
            List<TransferStatus> list = new List<TransferStatus>();
            var transferStatuses = context
                                   .TransferStatuses.Where(transferStatus =>
                                                               transferStatus.MonitorSerialNumber ==
                                                               monitorSerialNumber &&
                                                               transferStatus.TransferType ==
                                                               transferType);
            if (transferStatuses.Any())
            {
                list.AddRange(transferStatuses);
            }

            return list;
        }

        /// <summary>
        /// Joins the rows against the given serial numbers and keeps those of the requested type; a
        /// null list returns an empty list without querying. No Distinct is applied to the result.
        /// </summary>
        public List<TransferStatus> GetBySerialNumberAndTransferType(List<string> monitorSerialNumbers,
                                                                     TransferType transferType)
        {
            List<TransferStatus> list = new List<TransferStatus>();
            if (monitorSerialNumbers != null)
            {
                var transferStatuses = context
                                       .TransferStatuses.Join(monitorSerialNumbers,
                                                              transferStatus =>
                                                                  transferStatus.MonitorSerialNumber,
                                                              serial => serial,
                                                              (transferStatus, serial) =>
                                                                  new { transferStatus, serial })
                                       .Where(h =>
                                                  h.transferStatus.TransferType == transferType)
                                       .Select(h => h.transferStatus);
                if (transferStatuses.Any())
                {
                    list.AddRange(transferStatuses);
                }
            }

            return list;
        }

        /// <summary>
        /// Works like the two-argument lookup but also requires TransferTypeId to equal the given
        /// id; rows whose TransferTypeId is null never match.
        /// </summary>
        public List<TransferStatus> GetBySerialNumberAndTransferType(string monitorSerialNumber,
                                                                     TransferType transferType,
                                                                     long transferTypeId)
        {
            List<TransferStatus> list = new List<TransferStatus>();
            var transferStatuses = context
                                   .TransferStatuses.Where(transferStatus =>
                                                               transferStatus.MonitorSerialNumber ==
                                                               monitorSerialNumber &&
                                                               transferStatus.TransferType ==
                                                               transferType &&
                                                               transferStatus.TransferTypeId != null &&
                                                               transferStatus.TransferTypeId == transferTypeId);
            if (transferStatuses.Any())
            {
                list.AddRange(transferStatuses);
            }

            return list;
        }

        /// <summary>
        /// Returns every row recorded for this host name and transfer type, or an empty list when
        /// none match.
        /// </summary>
        public List<TransferStatus> GetByHostNameAndTransferType(string hostName, TransferType transferType)
        {
            List<TransferStatus> list = new List<TransferStatus>();
            var transferStatuses = context.TransferStatuses.Where(transferStatus =>
                                                                      transferStatus.HostName ==
                                                                      hostName &&
                                                                      transferStatus.TransferType ==
                                                                      transferType);
            if (transferStatuses.Any())
            {
                list.AddRange(transferStatuses);
            }

            return list;
        }

        /// <summary>
        /// Host-name counterpart of the three-argument serial lookup; rows with a null
        /// TransferTypeId are excluded.
        /// </summary>
        public List<TransferStatus> GetByHostNameAndTransferType(string hostName,
                                                                 TransferType transferType,
                                                                 long transferTypeId)
        {
            List<TransferStatus> list = new List<TransferStatus>();
            var transferStatuses = context
                                   .TransferStatuses.Where(transferStatus =>
                                                               transferStatus.HostName ==
                                                               hostName && transferStatus.TransferType ==
                                                               transferType &&
                                                               transferStatus.TransferTypeId != null &&
                                                               transferStatus.TransferTypeId == transferTypeId);
            if (transferStatuses.Any())
            {
                list.AddRange(transferStatuses);
            }

            return list;
        }
    }
}
