-- Vehicle sales entries with their CIT tracking, CIT alert messages and daily sales.

CREATE TABLE vehicle_sales (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    store_name VARCHAR(100),
    entry_date DATE NOT NULL,
    sales_person1 VARCHAR(50),
    sales_person2 VARCHAR(50),
    sales_person1_units DOUBLE NOT NULL DEFAULT 0,
    sales_person2_units DOUBLE NOT NULL DEFAULT 0,
    sales_person1_gp_total DOUBLE NOT NULL DEFAULT 0,
    sales_person2_gp_total DOUBLE NOT NULL DEFAULT 0,
    customer_name VARCHAR(100),
    sale_type VARCHAR(50),
    stock_num VARCHAR(50),
    unit_desc VARCHAR(255),
    trade_in_desc VARCHAR(255),
    spiff_amnt DOUBLE NOT NULL DEFAULT 0,
    flat_amnt DOUBLE NOT NULL DEFAULT 0,
    vehicle_gp_base DOUBLE NOT NULL DEFAULT 0,
    vehicle_gp_promo DOUBLE NOT NULL DEFAULT 0,
    vehicle_gp_total DOUBLE NOT NULL DEFAULT 0,
    vehicle_gp_fees DOUBLE NOT NULL DEFAULT 0,
    vehicle_gp_hd_promo DOUBLE NOT NULL DEFAULT 0,
    vehicle_gp_notes TEXT,
    fi_vip_gp DOUBLE NOT NULL DEFAULT 0,
    fi_esp_gp DOUBLE NOT NULL DEFAULT 0,
    fi_gap_gp DOUBLE NOT NULL DEFAULT 0,
    fi_tire_wheel_gp DOUBLE NOT NULL DEFAULT 0,
    fi_reserve_profit DOUBLE NOT NULL DEFAULT 0,
    fi_other1_gp DOUBLE NOT NULL DEFAULT 0,
    fi_total_gp DOUBLE NOT NULL DEFAULT 0,
    fi_vin VARCHAR(50),
    fi_vip TINYINT(1) NOT NULL DEFAULT 0,
    fi_esp TINYINT(1) NOT NULL DEFAULT 0,
    fi_gap TINYINT(1) NOT NULL DEFAULT 0,
    fi_tire_wheel TINYINT(1) NOT NULL DEFAULT 0,
    fi_other1 TINYINT(1) NOT NULL DEFAULT 0,
    fi_max_approval DOUBLE NOT NULL DEFAULT 0,
    fi_financed_amnt DOUBLE NOT NULL DEFAULT 0,
    fi_deal_type VARCHAR(50),
    fi_person VARCHAR(50),
    cit_finance_source VARCHAR(100),
    cit_financed_amount DOUBLE NOT NULL DEFAULT 0,
    cit_floorplan_amount DOUBLE NOT NULL DEFAULT 0,
    cit_trade_payoff DOUBLE NOT NULL DEFAULT 0,
    cit_is_received_in_accounting TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_paid_in_full TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_paid_floorplan TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_paid_trade_lien TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_complete_titlework TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_complete_trade_titlework TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_confirmed_registration TINYINT(1) NOT NULL DEFAULT 0,
    cit_is_complete_everything TINYINT(1) NOT NULL DEFAULT 0,
    cit_alert_funding TINYINT(1) NOT NULL DEFAULT 0,
    cit_alert_titlework TINYINT(1) NOT NULL DEFAULT 0,
    cit_alert_trade_titlework TINYINT(1) NOT NULL DEFAULT 0,
    cit_alert_funding_comments TEXT,
    cit_alert_titlework_comments TEXT,
    cit_alert_trade_titlework_comments TEXT,
    cit_comments TEXT,
    cit_holdcheck_amount DOUBLE NOT NULL DEFAULT 0,
    cit_holdcheck_deposit_date DATE NULL,
    cit_reg_check_date DATE NULL,
    cit_reg_check_number INT NOT NULL DEFAULT 0,
    cit_reg_check_amount DOUBLE NOT NULL DEFAULT 0,
    cit_reg_check_cleared TINYINT(1) NOT NULL DEFAULT 0,
    cit_reg_state VARCHAR(20),
    cit_tracking_number VARCHAR(100),
    cit_tracking_mailed_date DATE NULL,
    cit_tracking_delivered_date DATE NULL,
    INDEX ix_vehicle_sales_store_date (store_id, entry_date)
);

CREATE TABLE cit_alert_messages (
    id INT AUTO_INCREMENT PRIMARY KEY,
    sales_id INT NOT NULL,
    alert_type INT NOT NULL,
    user_id INT NOT NULL,
    message_text TEXT,
    message_date DATETIME,
    parent_msg_id INT NULL,
    is_resolved TINYINT(1) NOT NULL DEFAULT 0,
    resolved_by INT NULL,
    resolve_date DATETIME NULL,
    INDEX ix_cit_alert_messages_sales (sales_id)
);

CREATE TABLE daily_sales (
    emp_name VARCHAR(50),
    emp_id VARCHAR(50),
    sales_normal DOUBLE NOT NULL DEFAULT 0,
    gross_profit DOUBLE NOT NULL DEFAULT 0,
    sales_parts DOUBLE NOT NULL DEFAULT 0,
    sales_labor DOUBLE NOT NULL DEFAULT 0,
    IOMCount INT NOT NULL DEFAULT 0,
    store VARCHAR(50),
    department VARCHAR(50),
    date DATE NOT NULL,
    employee_id INT,
    store_id INT NOT NULL,
    department_id INT NOT NULL,
    billed_hours DOUBLE NOT NULL DEFAULT 0,
    clocked_hours DOUBLE NOT NULL DEFAULT 0,
    INDEX ix_daily_sales_day (date, store_id, department_id)
);

-- One row per salesperson of an entry: the primary, and the secondary where one is named.
-- Spiffs and flats are shared as the units are.
CREATE VIEW vehicle_sales_shares AS
    SELECT id AS sales_id, store_id, entry_date, 'Primary' AS share, sales_person1 AS sales_person,
        sales_person1_units AS units, sales_person1_gp_total AS gross_profit,
        spiff_amnt * sales_person1_units AS spiff, flat_amnt * sales_person1_units AS flat
    FROM vehicle_sales
    UNION ALL
    SELECT id, store_id, entry_date, 'Secondary', sales_person2,
        sales_person2_units, sales_person2_gp_total,
        spiff_amnt * sales_person2_units, flat_amnt * sales_person2_units
    FROM vehicle_sales WHERE sales_person2 IS NOT NULL AND sales_person2 <> '';

DELIMITER //

CREATE PROCEDURE SaveVehicleSalesEntry(IN EntryId INT, IN StoreId INT, IN EntryDate DATE, IN SalesPerson1 VARCHAR(50),
    IN StoreName VARCHAR(100), IN SalesPerson2 VARCHAR(50), IN SalesPerson1Units DOUBLE, IN SalesPerson2Units DOUBLE,
    IN CustomerName VARCHAR(100), IN SaleType VARCHAR(50), IN StockNum VARCHAR(50), IN UnitDesc VARCHAR(255),
    IN TradeInDesc VARCHAR(255), IN SpiffAmnt DOUBLE, IN FlatAmnt DOUBLE, IN VehicleGpBase DOUBLE, IN VehicleGpPromo DOUBLE,
    IN VehicleGpTotal DOUBLE, IN VehicleGpFees DOUBLE, IN VehicleGpHdPromo DOUBLE, IN FiVipGp DOUBLE, IN FiEspGp DOUBLE,
    IN FiGapGp DOUBLE, IN FiTireWheelGp DOUBLE, IN FiReserveProfit DOUBLE, IN FiOther1Gp DOUBLE, IN FiTotalGp DOUBLE,
    IN VehicleGpNotes TEXT, IN FiVin VARCHAR(50), IN FiVip TINYINT(1), IN FiEsp TINYINT(1), IN FiGap TINYINT(1),
    IN FiTireWheel TINYINT(1), IN FiOther1 TINYINT(1), IN FiMaxApproval DOUBLE, IN FiFinancedAmnt DOUBLE,
    IN FiDealType VARCHAR(50), IN FiPerson VARCHAR(50), IN SalesPerson1GpTotal DOUBLE, IN SalesPerson2GpTotal DOUBLE,
    OUT SavedVehicleSalesEntryId INT)
BEGIN
    IF EntryId <= 0 THEN
        INSERT INTO vehicle_sales(store_id, entry_date) VALUES(StoreId, EntryDate);
        SET SavedVehicleSalesEntryId = LAST_INSERT_ID();
    ELSE
        SET SavedVehicleSalesEntryId = EntryId;
    END IF;
    UPDATE vehicle_sales SET store_id = StoreId, store_name = StoreName, entry_date = EntryDate,
        sales_person1 = SalesPerson1, sales_person2 = SalesPerson2, sales_person1_units = SalesPerson1Units,
        sales_person2_units = SalesPerson2Units, sales_person1_gp_total = SalesPerson1GpTotal,
        sales_person2_gp_total = SalesPerson2GpTotal, customer_name = CustomerName, sale_type = SaleType,
        stock_num = StockNum, unit_desc = UnitDesc, trade_in_desc = TradeInDesc, spiff_amnt = SpiffAmnt,
        flat_amnt = FlatAmnt, vehicle_gp_base = VehicleGpBase, vehicle_gp_promo = VehicleGpPromo,
        vehicle_gp_total = VehicleGpTotal, vehicle_gp_fees = VehicleGpFees, vehicle_gp_hd_promo = VehicleGpHdPromo,
        vehicle_gp_notes = VehicleGpNotes, fi_vip_gp = FiVipGp, fi_esp_gp = FiEspGp, fi_gap_gp = FiGapGp,
        fi_tire_wheel_gp = FiTireWheelGp, fi_reserve_profit = FiReserveProfit, fi_other1_gp = FiOther1Gp,
        fi_total_gp = FiTotalGp, fi_vin = FiVin, fi_vip = FiVip, fi_esp = FiEsp, fi_gap = FiGap,
        fi_tire_wheel = FiTireWheel, fi_other1 = FiOther1, fi_max_approval = FiMaxApproval,
        fi_financed_amnt = FiFinancedAmnt, fi_deal_type = FiDealType, fi_person = FiPerson
    WHERE id = SavedVehicleSalesEntryId;
END //

CREATE PROCEDURE GetVehicleSalesEntry(IN EntryId INT)
BEGIN
    SELECT * FROM vehicle_sales WHERE id = EntryId;
END //

CREATE PROCEDURE DeleteVehicleSalesEntry(IN EntryId INT)
BEGIN
    DELETE FROM cit_alert_messages WHERE sales_id = EntryId;
    DELETE FROM vehicle_sales WHERE id = EntryId;
END //

CREATE PROCEDURE GetVehicleSalesData(IN StoreId INT, IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT * FROM vehicle_sales
    WHERE store_id = StoreId AND entry_date BETWEEN FromDate AND ToDate ORDER BY entry_date, id;
    SELECT sales_person, SUM(units) AS units, SUM(gross_profit) AS gross_profit FROM vehicle_sales_shares
    WHERE store_id = StoreId AND entry_date BETWEEN FromDate AND ToDate
    GROUP BY sales_person ORDER BY sales_person;
END //

CREATE PROCEDURE GetVehicleGPDetails(IN StoreId INT, IN FromDate DATE, IN ToDate DATE, IN SaleType VARCHAR(50))
BEGIN
    SELECT id, entry_date, customer_name, stock_num, unit_desc, sale_type, sales_person1, sales_person2,
        vehicle_gp_base, vehicle_gp_promo, vehicle_gp_fees, vehicle_gp_hd_promo, vehicle_gp_total, vehicle_gp_notes,
        fi_vip_gp, fi_esp_gp, fi_gap_gp, fi_tire_wheel_gp, fi_reserve_profit, fi_other1_gp, fi_total_gp
    FROM vehicle_sales
    WHERE store_id = StoreId AND entry_date BETWEEN FromDate AND ToDate AND sale_type = SaleType
    ORDER BY entry_date, id;
END //

CREATE PROCEDURE GetConsolidatedSalesData(IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT p.store_id, s.store_name, p.sales_person, SUM(p.units) AS units, SUM(p.gross_profit) AS gross_profit
    FROM vehicle_sales_shares p JOIN stores s ON s.id = p.store_id
    WHERE p.entry_date BETWEEN FromDate AND ToDate
    GROUP BY p.store_id, s.store_name, p.sales_person ORDER BY s.store_name, p.sales_person;
END //

CREATE PROCEDURE GetSalesLeaderboardData(IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT p.store_id, s.store_name, p.sales_person, SUM(p.units) AS units, SUM(p.gross_profit) AS gross_profit
    FROM vehicle_sales_shares p JOIN stores s ON s.id = p.store_id
    WHERE p.entry_date BETWEEN FromDate AND ToDate
    GROUP BY p.store_id, s.store_name, p.sales_person ORDER BY units DESC, gross_profit DESC;
END //

CREATE PROCEDURE GetConsolidatedFinanceData(IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT v.store_id, s.store_name, v.fi_person, COUNT(*) AS deals, SUM(v.fi_total_gp) AS finance_gp
    FROM vehicle_sales v JOIN stores s ON s.id = v.store_id
    WHERE v.entry_date BETWEEN FromDate AND ToDate AND v.fi_person <> ''
    GROUP BY v.store_id, s.store_name, v.fi_person ORDER BY s.store_name, v.fi_person;
END //

CREATE PROCEDURE GetFinanceLeaderboardData(IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT v.store_id, s.store_name, v.fi_person, COUNT(*) AS deals, SUM(v.fi_total_gp) AS finance_gp
    FROM vehicle_sales v JOIN stores s ON s.id = v.store_id
    WHERE v.entry_date BETWEEN FromDate AND ToDate AND v.fi_person <> ''
    GROUP BY v.store_id, s.store_name, v.fi_person ORDER BY finance_gp DESC, deals DESC;
END //

CREATE PROCEDURE GetStorewiseAnalyticsChartData(IN FromDate DATE, IN ToDate DATE, IN PrevYearFromDate DATE, IN PrevYearToDate DATE)
BEGIN
    SELECT s.id AS store_id, s.store_name, COUNT(v.id) AS units, COALESCE(SUM(v.vehicle_gp_total), 0) AS gross_profit
    FROM stores s LEFT JOIN vehicle_sales v ON v.store_id = s.id AND v.entry_date BETWEEN FromDate AND ToDate
    GROUP BY s.id, s.store_name ORDER BY s.store_name;
    SELECT s.id AS store_id, s.store_name, COUNT(v.id) AS units, COALESCE(SUM(v.vehicle_gp_total), 0) AS gross_profit
    FROM stores s LEFT JOIN vehicle_sales v ON v.store_id = s.id AND v.entry_date BETWEEN PrevYearFromDate AND PrevYearToDate
    GROUP BY s.id, s.store_name ORDER BY s.store_name;
END //

CREATE PROCEDURE GetStorewiseAnalyticsTableData(IN FromDate DATE, IN ToDate DATE, IN PrevYearFromDate DATE, IN PrevYearToDate DATE)
BEGIN
    SELECT s.id AS store_id, s.store_name, COUNT(v.id) AS sales_count,
        COALESCE(SUM(v.fi_financed_amnt > 0), 0) AS finance_sales_count
    FROM stores s LEFT JOIN vehicle_sales v ON v.store_id = s.id AND v.entry_date BETWEEN FromDate AND ToDate
    GROUP BY s.id, s.store_name ORDER BY s.store_name;
    SELECT s.id AS store_id, s.store_name, COUNT(v.id) AS sales_count,
        COALESCE(SUM(v.fi_financed_amnt > 0), 0) AS finance_sales_count
    FROM stores s LEFT JOIN vehicle_sales v ON v.store_id = s.id AND v.entry_date BETWEEN PrevYearFromDate AND PrevYearToDate
    GROUP BY s.id, s.store_name ORDER BY s.store_name;
END //

CREATE PROCEDURE GetCommissionDetails(IN StoreId INT, IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT sales_person, SUM(units) AS units, SUM(gross_profit) AS gross_profit, SUM(spiff) AS spiffs, SUM(flat) AS flats
    FROM vehicle_sales_shares
    WHERE store_id = StoreId AND entry_date BETWEEN FromDate AND ToDate
    GROUP BY sales_person ORDER BY sales_person;
END //

CREATE PROCEDURE GetCommissionDrilldownForSalesperson(IN StoreId INT, IN FromDate DATE, IN ToDate DATE, IN SalespersonGivenId VARCHAR(50))
BEGIN
    SELECT v.id, v.entry_date, v.customer_name, v.stock_num, v.unit_desc, v.sale_type, v.vehicle_gp_total,
        p.share, p.units, p.gross_profit, p.spiff, p.flat
    FROM vehicle_sales_shares p JOIN vehicle_sales v ON v.id = p.sales_id
    WHERE p.store_id = StoreId AND p.entry_date BETWEEN FromDate AND ToDate AND p.sales_person = SalespersonGivenId
    ORDER BY v.entry_date, v.id;
END //

CREATE PROCEDURE SaveCITSalesEntry(IN EntryId INT, IN CitFinanceSource VARCHAR(100), IN CitFinancedAmount DOUBLE,
    IN CustomerName VARCHAR(100), IN CitFloorplanAmount DOUBLE, IN CitTradePayoff DOUBLE,
    IN CitReceivedInAccounting TINYINT(1), IN CitPaidInFull TINYINT(1), IN CitPaidFloorplan TINYINT(1),
    IN CitPaidTradeLien TINYINT(1), IN CitCompleteTitlework TINYINT(1), IN CitCompleteTradeTitlework TINYINT(1),
    IN CitConfirmedRegistration TINYINT(1), IN CitCompleteEverything TINYINT(1), IN CitAlertFunding TINYINT(1),
    IN CitAlertTitlework TINYINT(1), IN CitAlertTradeTitlework TINYINT(1), IN CitComments TEXT,
    IN CitHoldcheckAmount DOUBLE, IN CitHoldcheckDepositDate DATE, IN CitAlertFundingComments TEXT,
    IN CitAlertTitleworkComments TEXT, IN CitAlertTradeTitleworkComments TEXT, IN CitRegCheckDate DATE,
    IN CitRegCheckNumber INT, IN CitRegCheckAmount DOUBLE, IN CitRegCheckCleared TINYINT(1), IN CitRegState VARCHAR(20),
    IN CitTrackingNumber VARCHAR(100), IN CitTrackingMailedDate DATE, IN CitTrackingDeliveredDate DATE)
BEGIN
    UPDATE vehicle_sales SET cit_finance_source = CitFinanceSource, cit_financed_amount = CitFinancedAmount,
        customer_name = CustomerName, cit_floorplan_amount = CitFloorplanAmount, cit_trade_payoff = CitTradePayoff,
        cit_is_received_in_accounting = CitReceivedInAccounting, cit_is_paid_in_full = CitPaidInFull,
        cit_is_paid_floorplan = CitPaidFloorplan, cit_is_paid_trade_lien = CitPaidTradeLien,
        cit_is_complete_titlework = CitCompleteTitlework, cit_is_complete_trade_titlework = CitCompleteTradeTitlework,
        cit_is_confirmed_registration = CitConfirmedRegistration, cit_is_complete_everything = CitCompleteEverything,
        cit_alert_funding = CitAlertFunding, cit_alert_titlework = CitAlertTitlework,
        cit_alert_trade_titlework = CitAlertTradeTitlework, cit_comments = CitComments,
        cit_holdcheck_amount = CitHoldcheckAmount, cit_holdcheck_deposit_date = CitHoldcheckDepositDate,
        cit_alert_funding_comments = CitAlertFundingComments, cit_alert_titlework_comments = CitAlertTitleworkComments,
        cit_alert_trade_titlework_comments = CitAlertTradeTitleworkComments, cit_reg_check_date = CitRegCheckDate,
        cit_reg_check_number = CitRegCheckNumber, cit_reg_check_amount = CitRegCheckAmount,
        cit_reg_check_cleared = CitRegCheckCleared, cit_reg_state = CitRegState, cit_tracking_number = CitTrackingNumber,
        cit_tracking_mailed_date = CitTrackingMailedDate, cit_tracking_delivered_date = CitTrackingDeliveredDate
    WHERE id = EntryId;
END //

-- In the range, or at any date while incomplete when IncludeAllIncomplete; completed ones only when IncludeCompleted.
CREATE PROCEDURE GetCITSalesData(IN StoreId INT, IN FromDate DATE, IN ToDate DATE, IN IncludeAllIncomplete TINYINT(1), IN IncludeCompleted TINYINT(1))
BEGIN
    SELECT * FROM vehicle_sales
    WHERE store_id = StoreId
        AND (entry_date BETWEEN FromDate AND ToDate OR (IncludeAllIncomplete AND NOT cit_is_complete_everything))
        AND (IncludeCompleted OR NOT cit_is_complete_everything)
    ORDER BY entry_date, id;
END //

CREATE PROCEDURE SaveCITAlertMessage(IN MsgId INT, IN SalesId INT, IN AlertType INT, IN UserId INT, IN MessageText TEXT,
    IN MessageDate DATETIME, IN ParentMsgId INT, OUT SavedMsgId INT)
BEGIN
    IF MsgId <= 0 THEN
        INSERT INTO cit_alert_messages(sales_id, alert_type, user_id, message_text, message_date, parent_msg_id)
        VALUES(SalesId, AlertType, UserId, MessageText, MessageDate, NULLIF(ParentMsgId, 0));
        SET SavedMsgId = LAST_INSERT_ID();
    ELSE
        UPDATE cit_alert_messages SET sales_id = SalesId, alert_type = AlertType, user_id = UserId,
            message_text = MessageText, message_date = MessageDate, parent_msg_id = NULLIF(ParentMsgId, 0)
        WHERE id = MsgId;
        SET SavedMsgId = MsgId;
    END IF;
END //

CREATE PROCEDURE GetCITAlertMessages(IN SalesId INT)
BEGIN
    SELECT id, sales_id, alert_type, user_id, message_text, message_date, parent_msg_id, is_resolved, resolved_by, resolve_date
    FROM cit_alert_messages WHERE sales_id = SalesId ORDER BY message_date, id;
END //

CREATE PROCEDURE ResolveCITAlertMessage(IN MessageId INT, IN UserId INT, IN ResolveDate DATETIME)
BEGIN
    UPDATE cit_alert_messages SET is_resolved = 1, resolved_by = UserId, resolve_date = ResolveDate WHERE id = MessageId;
END //

CREATE PROCEDURE DeleteDailySalesEntry(IN SalesDate DATE, IN StoreId INT, IN DeptId INT)
BEGIN
    DELETE FROM daily_sales WHERE date = SalesDate AND store_id = StoreId AND department_id = DeptId;
END //

-- Reads temp_tbl_leaderboard, made on the same connection by VehicleDataAccess.SaveDailySalesAsync.
CREATE PROCEDURE SaveDailySalesEntries()
BEGIN
    INSERT INTO daily_sales(emp_name, emp_id, sales_normal, gross_profit, sales_parts, sales_labor, IOMCount, store,
        department, date, employee_id, store_id, department_id, billed_hours, clocked_hours)
    SELECT emp_name, emp_id, sales_normal, gross_profit, sales_parts, sales_labor, IOMCount, store,
        department, date, employee_id, store_id, department_id, billed_hours, clocked_hours
    FROM temp_tbl_leaderboard
    WHERE sales_normal <> 0 OR gross_profit <> 0 OR sales_parts <> 0 OR sales_labor <> 0 OR IOMCount <> 0
        OR billed_hours <> 0 OR clocked_hours <> 0;
END //

CREATE PROCEDURE GetDailySalesData(IN StoreId INT, IN SalesDate DATE, IN DepartmentId INT)
BEGIN
    SELECT emp_name AS `Name`, emp_id AS `ID`, IOMCount AS `Item of Month`, sales_normal AS `Sales`,
        gross_profit AS `GP`, sales_labor AS `Labor Sales`, sales_parts AS `Parts to WO Sales`,
        employee_id AS `EmployeeId`, store_id AS `StoreId`, store AS `Store`, department_id AS `DepartmentId`,
        department AS `Department`, date AS `Date`, billed_hours AS `Billed Hours`, clocked_hours AS `Clocked Hours`
    FROM daily_sales
    WHERE store_id = StoreId AND date = SalesDate AND department_id = DepartmentId
    ORDER BY emp_name;
END //

CREATE PROCEDURE GetLeaderboardData(IN FromDate DATE, IN ToDate DATE)
BEGIN
    SELECT MAX(emp_name) AS `Name`, emp_id AS `ID`, SUM(IOMCount) AS `Item of Month`, SUM(sales_normal) AS `Sales`,
        SUM(gross_profit) AS `GP`, SUM(sales_labor) AS `Labor Sales`, SUM(sales_parts) AS `Parts to WO Sales`,
        MAX(employee_id) AS `EmployeeId`, store_id AS `StoreId`, MAX(store) AS `Store`, department_id AS `DepartmentId`,
        MAX(department) AS `Department`, SUM(billed_hours) AS `Billed Hours`, SUM(clocked_hours) AS `Clocked Hours`
    FROM daily_sales
    WHERE date BETWEEN FromDate AND ToDate
    GROUP BY store_id, department_id, emp_id
    ORDER BY `Sales` DESC, `Name`;
END //

DELIMITER ;
