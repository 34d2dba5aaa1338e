-- The database's views, read by the statistics (AssetStatisticsModel) through the v_* sets.
-- Sales: a sales form (AssetFormModel.CreateNewSalesForm) is one AssetForm with its AssetFormSale and one
-- AssetFormSaleItem per sold line; FormStateID is the form's FormProcessStateID.

-- One row per sales invoice: the sales form with its location, seller, line count, weight and price
-- (TotalPrice, the sum of its lines' SalePrice; the lines' SaleExtraUnitCost is a rate already in that price).
CREATE VIEW [dbo].[v_InvoiceSales] AS
SELECT F.FormID AS InvoiceSalesID, CAST(0 AS decimal(18, 2)) AS ExtraUnitCost, F.FormProcessStateID AS FormStateID,
       F.FormID AS InvoiceID, S.LocationID, L.LocationName, U.FullName AS ManagerName, COALESCE(I.NumOfItem, 0) AS NumOfItem,
       F.FormCode AS SalesCode, S.CreateDate AS SalesDate, S.TotalPrice AS UnitCost, I.Weight
FROM [dbo].[AssetForm] F
JOIN [dbo].[AssetFormSale] S ON S.AssetFormID = F.FormID
JOIN [dbo].[Location] L ON L.LocationID = S.LocationID
LEFT JOIN [dbo].[UserAccount] U ON U.UserID = S.SellerUserID
LEFT JOIN (SELECT AssetFormID, COUNT(*) AS NumOfItem, SUM(SaleWeight) AS Weight
           FROM [dbo].[AssetFormSaleItem] GROUP BY AssetFormID) I ON I.AssetFormID = F.FormID
WHERE F.IsDeleted = 0
GO

-- The items of the sales invoices as the invoicing program keeps them (InvoiceSalesItem, with their
-- form and item states), counted by getCurrentStock.
CREATE VIEW [dbo].[v_InvoiceSalesItems] AS
SELECT InvoiceDetailsID AS v_InvoiceSalesItemID, FormStateID, ItemStateID
FROM [dbo].[InvoiceSalesItem]
GO

-- One row per sold line, at the price it was sold for.
CREATE VIEW [dbo].[v_SaleReport] AS
SELECT I.AssetFormSaleItemID AS v_SaleReportID, F.FormProcessStateID AS FormStateID, F.FormID AS InvoiceSalesID,
       S.LocationID, S.CreateDate AS SalesDate, I.SalePrice AS UnitCost
FROM [dbo].[AssetFormSaleItem] I
JOIN [dbo].[AssetFormSale] S ON S.AssetFormID = I.AssetFormID
JOIN [dbo].[AssetForm] F ON F.FormID = S.AssetFormID
WHERE F.IsDeleted = 0
GO

-- One row per sold line with the invoice's code and date: the asset sold, its quantity and price.
CREATE VIEW [dbo].[v_SalesInvoiceItem] AS
SELECT I.AssetFormSaleItemID AS InvoiceDetailsID, A.AssetName AS ItemDescription,
       CAST(COALESCE(I.SaleQuantity, 0) AS decimal(18, 3)) AS Quantity, F.FormCode AS SalesCode,
       S.CreateDate AS SalesDate, I.SalePrice AS TotalCost
FROM [dbo].[AssetFormSaleItem] I
JOIN [dbo].[AssetFormSale] S ON S.AssetFormID = I.AssetFormID
JOIN [dbo].[AssetForm] F ON F.FormID = S.AssetFormID
JOIN [dbo].[Assets] A ON A.AssetID = I.AssetID
WHERE F.IsDeleted = 0
GO

-- The asset statistics by StatisticType (keyed by v_StatisticID with StatisticType), each with the asset's
-- class, location, custodian (the NewEmployeeID of the asset's form) and that form's process type (Lend):
-- 2 (AssetCount): each registered asset, from its register date, with its book and purchase value;
-- 3 (AssetCounted): each asset an audit session found (AuditSessionPresentAsset, sent by the readers), from the
--   session's start; the readers' audit rows (AssetInventory.CurrentAssetStatisticID) point at its ObjectID.
CREATE VIEW [dbo].[v_Statistics] AS
SELECT A.AssetID AS v_StatisticID, P.CurrentPrice AS BookValue, A.AssetClassID AS ClassID,
       COALESCE(F.NewEmployeeID, 0) AS EmployeeID, T.FormProcessType1 AS Lend, A.LocationID, L.LocationParentPath,
       A.AssetID AS ObjectID, P.CostPrice AS PurchaseValue, 2 AS StatisticType, A.RegisterDate AS [date]
FROM [dbo].[Assets] A
JOIN [dbo].[Location] L ON L.LocationID = A.LocationID
LEFT JOIN [dbo].[AssetPrice] P ON P.AssetID = A.AssetID
LEFT JOIN [dbo].[AssetForm] F ON F.FormID = A.GurdianShipFormID
LEFT JOIN [dbo].[FormProcessType] T ON T.FormProcessTypeID = F.FormProcessTypeID
UNION ALL
SELECT C.AuditSessionPresentAssetID, NULL, A.AssetClassID,
       COALESCE(F.NewEmployeeID, 0), T.FormProcessType1, A.LocationID, L.LocationParentPath,
       C.AuditSessionPresentAssetID, NULL, 3, S.StartDate
FROM [dbo].[AuditSessionPresentAsset] C
JOIN [dbo].[AssetFormAuditSession] S ON S.AssetFormAuditSessionID = C.AssetFormAuditSessionID
JOIN [dbo].[Assets] A ON A.AssetID = C.AssetID
JOIN [dbo].[Location] L ON L.LocationID = A.LocationID
LEFT JOIN [dbo].[AssetForm] F ON F.FormID = A.GurdianShipFormID
LEFT JOIN [dbo].[FormProcessType] T ON T.FormProcessTypeID = F.FormProcessTypeID
WHERE C.IsFound = 1
GO

-- One row per open audit session (AuditStatusID 2, the sessions the cycle lists show) and asset at the
-- session's location or below it that the readers have not reported found (keyed by the session and ObjectID).
CREATE VIEW [dbo].[v_AssetsTobeAudited] AS
SELECT S.AssetFormAuditSessionID AS v_AssetsTobeAuditedID, S.StartDate AS [date], A.AssetID AS ObjectID,
       A.AssetClassID AS ClassID, A.LocationID, L.LocationParentPath, COALESCE(F.NewEmployeeID, 0) AS EmployeeID, T.FormProcessType1 AS Lend
FROM [dbo].[AssetFormAuditSession] S
JOIN [dbo].[Location] L ON L.LocationID = S.AuditLocationID OR L.LocationParentPath LIKE CONCAT('%/', S.AuditLocationID, '/%')
JOIN [dbo].[Assets] A ON A.LocationID = L.LocationID
LEFT JOIN [dbo].[AssetForm] F ON F.FormID = A.GurdianShipFormID
LEFT JOIN [dbo].[FormProcessType] T ON T.FormProcessTypeID = F.FormProcessTypeID
WHERE S.AuditStatusID = 2
  AND NOT EXISTS (SELECT 1 FROM [dbo].[AuditSessionPresentAsset] C
                  WHERE C.AssetFormAuditSessionID = S.AssetFormAuditSessionID AND C.AssetID = A.AssetID AND C.IsFound = 1)
GO
