-- Categories, category groups, monthly sales plans (gm_sales) and their per-category data.

CREATE TABLE projection_fields (
    id INT AUTO_INCREMENT PRIMARY KEY,
    field_name VARCHAR(50) NOT NULL UNIQUE,
    display_name VARCHAR(100),
    default_value DOUBLE NOT NULL DEFAULT 0
);

CREATE TABLE category_groups (
    id INT AUTO_INCREMENT PRIMARY KEY,
    group_name VARCHAR(100) NOT NULL,
    group_description VARCHAR(255),
    status VARCHAR(20),
    added_by VARCHAR(100)
);

CREATE TABLE categories (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    category_name VARCHAR(100) NOT NULL,
    category_description VARCHAR(255),
    category_status VARCHAR(20),
    category_group_id INT NULL
);

CREATE TABLE gm_sales (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    month INT NOT NULL,
    year INT NOT NULL,
    status VARCHAR(20),
    business_days_in_month INT NOT NULL DEFAULT 0,
    business_days_completed INT NOT NULL DEFAULT 0,
    date_updated DATETIME,
    UNIQUE (store_id, month, year)
);

CREATE TABLE gm_sales_data (
    id INT AUTO_INCREMENT PRIMARY KEY,
    sales_id INT NOT NULL,
    category_id INT NOT NULL,
    inventory_level DOUBLE NOT NULL DEFAULT 0,
    future_order_expected DOUBLE NOT NULL DEFAULT 0,
    sales DOUBLE NOT NULL DEFAULT 0,
    cogs DOUBLE NOT NULL DEFAULT 0,
    nonmoving_inventory DOUBLE NOT NULL DEFAULT 0,
    projected_increase DOUBLE NOT NULL DEFAULT 0,
    projected_margin DOUBLE NOT NULL DEFAULT 0,
    projected_turns DOUBLE NOT NULL DEFAULT 0,
    projected_sales_override DOUBLE NOT NULL DEFAULT 0,
    projected_cogs_override DOUBLE NOT NULL DEFAULT 0,
    UNIQUE (sales_id, category_id)
);

INSERT INTO projection_fields(field_name, display_name, default_value) VALUES
    ('future_order_expected', 'Expected Order', 0),
    ('projected_increase', 'Projected Increase', 0.001),
    ('projected_margin', 'Projected Margin', 0.465),
    ('projected_turns', 'Projected Turns', 3.5),
    ('projected_sales_override', 'Projected Sales Override', 0),
    ('projected_cogs_override', 'Projected COGS Override', 0);

DELIMITER //

CREATE FUNCTION ProjectionDefault(FieldName VARCHAR(50)) RETURNS DOUBLE READS SQL DATA
    RETURN (SELECT default_value FROM projection_fields WHERE field_name = FieldName) //

CREATE PROCEDURE GetProjectionFields()
BEGIN
    SELECT field_name, display_name, default_value FROM projection_fields ORDER BY id;
END //

CREATE PROCEDURE SelectCategoryGroups(Name VARCHAR(100))
BEGIN
    SELECT id, group_name, group_description, status, added_by,
        CONCAT(group_name, ' - ', group_description) AS group_name_with_desc
    FROM category_groups WHERE Name IS NULL OR group_name = Name ORDER BY group_name;
END //

CREATE PROCEDURE GetCategoryGroups()
BEGIN
    CALL SelectCategoryGroups(NULL);
END //

CREATE PROCEDURE GetCategoryGroupByGroupName(Name VARCHAR(100))
BEGIN
    CALL SelectCategoryGroups(COALESCE(Name, ''));
END //

-- NULL matches any store, group or name.
CREATE PROCEDURE SelectCategories(StoreId INT, GroupId INT, Name VARCHAR(100))
BEGIN
    SELECT c.id, c.store_id, s.store_name AS store, c.category_name, c.category_description, c.category_status,
        c.category_group_id, g.group_name
    FROM categories c JOIN stores s ON s.id = c.store_id LEFT JOIN category_groups g ON g.id = c.category_group_id
    WHERE (StoreId IS NULL OR c.store_id = StoreId) AND (GroupId IS NULL OR c.category_group_id = GroupId)
        AND (Name IS NULL OR c.category_name = Name)
    ORDER BY s.store_name, c.category_name;
END //

CREATE PROCEDURE GetAllCategoriesWithGroupInfo()
BEGIN
    CALL SelectCategories(NULL, NULL, NULL);
END //

CREATE PROCEDURE GetCategoriesForStore(StoreId INT)
BEGIN
    CALL SelectCategories(StoreId, NULL, NULL);
END //

CREATE PROCEDURE GetCategoryByCategoryName(Name VARCHAR(100))
BEGIN
    CALL SelectCategories(NULL, NULL, COALESCE(Name, ''));
END //

CREATE PROCEDURE GetCategoriesForGroup(StoreId INT, GroupId INT)
BEGIN
    CALL SelectCategories(StoreId, GroupId, NULL);
END //

CREATE PROCEDURE SaveCategory(CategoryId INT, Name VARCHAR(100), Description VARCHAR(255), StoreName VARCHAR(100),
    StoreId INT, Status VARCHAR(20), OUT SavedCategoryId INT)
BEGIN
    IF CategoryId <= 0 THEN
        INSERT INTO categories(store_id, category_name, category_description, category_status)
        VALUES (StoreId, Name, Description, Status);
        SET SavedCategoryId = LAST_INSERT_ID();
    ELSE
        UPDATE categories SET store_id = StoreId, category_name = Name, category_description = Description,
            category_status = Status
        WHERE id = CategoryId;
        SET SavedCategoryId = CategoryId;
    END IF;
END //

CREATE PROCEDURE SaveCategoryGroup(GroupId INT, Name VARCHAR(100), Description VARCHAR(255), AddedBy VARCHAR(100),
    GroupStatus VARCHAR(20), OUT SavedGroupId INT)
BEGIN
    IF GroupId <= 0 THEN
        INSERT INTO category_groups(group_name, group_description, status, added_by)
        VALUES (Name, Description, GroupStatus, AddedBy);
        SET SavedGroupId = LAST_INSERT_ID();
    ELSE
        UPDATE category_groups SET group_name = Name, group_description = Description, status = GroupStatus
        WHERE id = GroupId;
        SET SavedGroupId = GroupId;
    END IF;
END //

CREATE PROCEDURE SaveCategoryGroupAssignments(GroupId INT)
BEGIN
    UPDATE categories SET category_group_id = NULL
    WHERE category_group_id = GroupId
        AND id NOT IN (SELECT cat_id FROM temp_tbl_group_categories WHERE group_id = GroupId);
    UPDATE categories c JOIN temp_tbl_group_categories t ON t.cat_id = c.id AND t.group_id = GroupId
    SET c.category_group_id = GroupId;
END //

CREATE PROCEDURE CreateGMSalesRecords(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT)
BEGIN
    DECLARE i INT DEFAULT 0;
    WHILE i < NumberOfMonths DO
        INSERT IGNORE INTO gm_sales(store_id, month, year, status, date_updated)
        VALUES (StoreId, (MonthId + i - 1) % 12 + 1, YearId + (MonthId + i - 1) DIV 12, 'Active', NOW());
        SET i = i + 1;
    END WHILE;
END //

CREATE PROCEDURE CreateGMSalesDataRecords(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT,
    ProjectedIncrease DOUBLE, ProjectedMargin DOUBLE, ProjectedTurns DOUBLE)
BEGIN
    CALL CreateGMSalesRecords(StoreId, MonthId, YearId, NumberOfMonths);
    INSERT INTO gm_sales_data(sales_id, category_id, projected_increase, projected_margin, projected_turns)
    SELECT g.id, c.id, ProjectedIncrease, ProjectedMargin, ProjectedTurns
    FROM gm_sales g JOIN categories c ON c.store_id = g.store_id AND c.category_status = 'Active'
    WHERE g.store_id = StoreId
        AND g.year * 12 + g.month BETWEEN YearId * 12 + MonthId AND YearId * 12 + MonthId + NumberOfMonths - 1
        AND NOT EXISTS (SELECT 1 FROM gm_sales_data d WHERE d.sales_id = g.id AND d.category_id = c.id);
END //

CREATE PROCEDURE GetOrCreateGMSalesId(StoreId INT, MonthId INT, YearId INT)
BEGIN
    CALL CreateGMSalesRecords(StoreId, MonthId, YearId, 1);
    SELECT id FROM gm_sales WHERE store_id = StoreId AND month = MonthId AND year = YearId;
END //

CREATE PROCEDURE SelectGmSalesEntries(SalesId INT, StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT)
BEGIN
    SELECT g.id, s.store_name AS store, g.month, g.year, g.date_updated, g.status, g.business_days_in_month,
        g.business_days_completed, g.store_id
    FROM gm_sales g JOIN stores s ON s.id = g.store_id
    WHERE g.id = SalesId OR (g.store_id = StoreId
        AND g.year * 12 + g.month BETWEEN YearId * 12 + MonthId AND YearId * 12 + MonthId + NumberOfMonths - 1)
    ORDER BY g.year, g.month;
END //

CREATE PROCEDURE GetSalesEntry(StoreId INT, MonthId INT, YearId INT)
BEGIN
    CALL SelectGmSalesEntries(NULL, StoreId, MonthId, YearId, 1);
END //

CREATE PROCEDURE GetGMSalesEntry(SalesId INT)
BEGIN
    CALL SelectGmSalesEntries(SalesId, NULL, NULL, NULL, NULL);
END //

CREATE PROCEDURE GetSalesEntriesForProjection(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT)
BEGIN
    CALL SelectGmSalesEntries(NULL, StoreId, MonthId, YearId, NumberOfMonths);
END //

CREATE PROCEDURE SaveGmSalesEntry(SalesId INT, DaysInMonth INT, DaysCompleted INT)
BEGIN
    UPDATE gm_sales SET business_days_in_month = DaysInMonth, business_days_completed = DaysCompleted,
        date_updated = NOW()
    WHERE id = SalesId;
END //

CREATE PROCEDURE GetInventoryEntryData(StoreId INT, MonthId INT, YearId INT)
BEGIN
    SELECT d.id AS `GM Sales Data ID`, d.sales_id AS `GM Sales ID`, d.category_id AS `Category ID`,
        c.category_status AS `Status`, c.category_name AS `Category`, c.category_description AS `Category Description`,
        d.inventory_level AS `Today's Inventory Level`, d.future_order_expected AS `Current Month Expected Delivery`,
        d.sales AS `MTD Sales`, d.cogs AS `MTD COGS`, d.nonmoving_inventory AS `Non-Moving Inventory`
    FROM gm_sales g JOIN gm_sales_data d ON d.sales_id = g.id JOIN categories c ON c.id = d.category_id
    WHERE g.store_id = StoreId AND g.month = MonthId AND g.year = YearId
    ORDER BY c.category_name;
END //

CREATE PROCEDURE SaveGmSalesData()
BEGIN
    UPDATE gm_sales_data d JOIN temp_tbl_gm_sales_data t ON t.gm_sales_data_id = d.id
    SET d.inventory_level = t.inventory_level, d.future_order_expected = t.future_order_expected,
        d.sales = t.sales, d.cogs = t.cogs, d.nonmoving_inventory = t.nonmoving_inventory;
END //

CREATE PROCEDURE GetCategorywiseProjectionData(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT,
    ProjectionFieldName VARCHAR(50), ProjectionFieldDefaultValue DOUBLE)
BEGIN
    WITH RECURSIVE m(i, month, year) AS (
        SELECT 0, MonthId, YearId
        UNION ALL SELECT i + 1, month % 12 + 1, year + (month = 12) FROM m WHERE i + 1 < NumberOfMonths)
    SELECT g.id AS sales_id, c.id AS category_id, c.category_name, m.month, m.year,
        ProjectionFieldName AS projection_field_name,
        IF(d.id IS NULL, ProjectionFieldDefaultValue, CASE ProjectionFieldName
            WHEN 'future_order_expected' THEN d.future_order_expected
            WHEN 'projected_increase' THEN d.projected_increase
            WHEN 'projected_margin' THEN d.projected_margin
            WHEN 'projected_turns' THEN d.projected_turns
            WHEN 'projected_sales_override' THEN d.projected_sales_override
            WHEN 'projected_cogs_override' THEN d.projected_cogs_override
            ELSE ProjectionFieldDefaultValue END) AS projection_value
    FROM categories c JOIN m
    LEFT JOIN gm_sales g ON g.store_id = c.store_id AND g.month = m.month AND g.year = m.year
    LEFT JOIN gm_sales_data d ON d.sales_id = g.id AND d.category_id = c.id
    WHERE c.store_id = StoreId
    ORDER BY c.category_name, c.id, m.i;
END //

-- A staged row carries one edited field and the defaults of the others: a default leaves the stored value.
CREATE PROCEDURE SaveGmSalesProjectionData()
BEGIN
    UPDATE gm_sales_data d
    JOIN temp_tbl_gm_sales_projection_data t ON t.sales_id = d.sales_id AND t.cat_id = d.category_id
    SET d.future_order_expected = IF(t.exp_order <> ProjectionDefault('future_order_expected'), t.exp_order, d.future_order_expected),
        d.projected_increase = IF(t.proj_incr <> ProjectionDefault('projected_increase'), t.proj_incr, d.projected_increase),
        d.projected_margin = IF(t.proj_mar <> ProjectionDefault('projected_margin'), t.proj_mar, d.projected_margin),
        d.projected_turns = IF(t.proj_turns <> ProjectionDefault('projected_turns'), t.proj_turns, d.projected_turns),
        d.projected_sales_override = IF(t.proj_sales <> ProjectionDefault('projected_sales_override'), t.proj_sales, d.projected_sales_override),
        d.projected_cogs_override = IF(t.proj_cogs <> ProjectionDefault('projected_cogs_override'), t.proj_cogs, d.projected_cogs_override);
END //

CREATE PROCEDURE SaveOTBSalesData()
BEGIN
    UPDATE gm_sales_data d JOIN temp_tbl_gm_sales_data t ON t.sales_id = d.sales_id AND t.cat_id = d.category_id
    SET d.inventory_level = t.inv_level, d.future_order_expected = t.exp_order, d.sales = t.sales, d.cogs = t.cogs,
        d.nonmoving_inventory = t.nonmoving_inv, d.projected_increase = t.proj_incr, d.projected_margin = t.proj_mar,
        d.projected_turns = t.proj_turns, d.projected_sales_override = t.proj_sales, d.projected_cogs_override = t.proj_cogs;
END //

-- A row per month over the store's categories (NULL CatId / GrpId: any): amounts summed, projections averaged.
CREATE PROCEDURE SelectOTBMonths(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT, CatId INT, GrpId INT,
    IncreaseDefault DOUBLE, MarginDefault DOUBLE, TurnsDefault DOUBLE)
BEGIN
    WITH RECURSIVE m(i, month, year) AS (
        SELECT 0, MonthId, YearId
        UNION ALL SELECT i + 1, month % 12 + 1, year + (month = 12) FROM m WHERE i + 1 < NumberOfMonths)
    SELECT g.id AS sales_id, CatId AS category_id, m.month, m.year,
        COALESCE(SUM(d.inventory_level), 0) AS inventory_level,
        COALESCE(SUM(d.future_order_expected), 0) AS future_order_expected,
        COALESCE(SUM(d.sales), 0) AS sales, COALESCE(SUM(d.cogs), 0) AS cogs,
        COALESCE(SUM(d.nonmoving_inventory), 0) AS nonmoving_inventory,
        AVG(IF(d.id IS NULL, IncreaseDefault, d.projected_increase)) AS projected_increase,
        AVG(IF(d.id IS NULL, MarginDefault, d.projected_margin)) AS projected_margin,
        AVG(IF(d.id IS NULL, TurnsDefault, d.projected_turns)) AS projected_turns,
        COALESCE(SUM(d.projected_sales_override), 0) AS projected_sales_override,
        COALESCE(SUM(d.projected_cogs_override), 0) AS projected_cogs_override,
        COALESCE(SUM(p.sales), 0) AS prev_year_sales, COALESCE(SUM(p.cogs), 0) AS prev_year_cogs
    FROM m
    LEFT JOIN categories c ON c.store_id = StoreId AND (CatId IS NULL OR c.id = CatId)
        AND (GrpId IS NULL OR c.category_group_id = GrpId)
    LEFT JOIN gm_sales g ON g.store_id = StoreId AND g.month = m.month AND g.year = m.year
    LEFT JOIN gm_sales_data d ON d.sales_id = g.id AND d.category_id = c.id
    LEFT JOIN gm_sales pg ON pg.store_id = StoreId AND pg.month = m.month AND pg.year = m.year - 1
    LEFT JOIN gm_sales_data p ON p.sales_id = pg.id AND p.category_id = c.id
    GROUP BY m.i, m.month, m.year, g.id
    ORDER BY m.i;
END //

CREATE PROCEDURE GetOTBDataForCategory(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT, CategoryId INT,
    ProjectedIncreaseDefault DOUBLE, ProjectedMarginDefault DOUBLE, ProjectedTurnsDefault DOUBLE)
BEGIN
    CALL SelectOTBMonths(StoreId, MonthId, YearId, NumberOfMonths, CategoryId, NULL,
        ProjectedIncreaseDefault, ProjectedMarginDefault, ProjectedTurnsDefault);
END //

CREATE PROCEDURE GetOtbPrimaryAggregatedDataForGroup(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT, GroupId INT,
    ProjectedIncreaseDefault DOUBLE, ProjectedMarginDefault DOUBLE, ProjectedTurnsDefault DOUBLE)
BEGIN
    CALL SelectOTBMonths(StoreId, MonthId, YearId, NumberOfMonths, NULL, GroupId,
        ProjectedIncreaseDefault, ProjectedMarginDefault, ProjectedTurnsDefault);
END //

CREATE PROCEDURE GetOTBDepartmentWideData(StoreId INT, MonthId INT, YearId INT, NumberOfMonths INT)
BEGIN
    CALL SelectOTBMonths(StoreId, MonthId, YearId, NumberOfMonths, NULL, NULL, ProjectionDefault('projected_increase'),
        ProjectionDefault('projected_margin'), ProjectionDefault('projected_turns'));
END //

CREATE PROCEDURE SelectOTBSeasonality(StoreId INT, CatId INT, GrpId INT, YearId INT)
BEGIN
    WITH RECURSIVE m(month) AS (SELECT 1 UNION ALL SELECT month + 1 FROM m WHERE month < 12),
    t AS (
        SELECT g.month, SUM(d.sales) AS sales, SUM(d.cogs) AS cogs
        FROM gm_sales g JOIN gm_sales_data d ON d.sales_id = g.id JOIN categories c ON c.id = d.category_id
        WHERE g.store_id = StoreId AND g.year = YearId AND (CatId IS NULL OR c.id = CatId)
            AND (GrpId IS NULL OR c.category_group_id = GrpId)
        GROUP BY g.month)
    SELECT m.month, COALESCE(t.sales, 0) AS sales, COALESCE(t.cogs, 0) AS cogs,
        COALESCE(t.sales / NULLIF((SELECT SUM(sales) FROM t), 0), 0) AS sales_share
    FROM m LEFT JOIN t ON t.month = m.month
    ORDER BY m.month;
END //

CREATE PROCEDURE GetOTBSeasonalityDataForCategory(StoreId INT, CategoryId INT, YearId INT)
BEGIN
    CALL SelectOTBSeasonality(StoreId, CategoryId, NULL, YearId);
END //

CREATE PROCEDURE GetOTBSeasonalityDataForGroup(StoreId INT, GroupId INT, YearId INT)
BEGIN
    CALL SelectOTBSeasonality(StoreId, NULL, GroupId, YearId);
END //

CREATE PROCEDURE GetOTBSecondaryAggregatedDataForGroup(CategoryIds TEXT, SalesIds TEXT)
BEGIN
    SELECT d.category_id, c.category_name, SUM(d.inventory_level) AS inventory_level,
        SUM(d.future_order_expected) AS future_order_expected, SUM(d.sales) AS sales, SUM(d.cogs) AS cogs,
        SUM(d.nonmoving_inventory) AS nonmoving_inventory
    FROM gm_sales_data d JOIN categories c ON c.id = d.category_id
    WHERE FIND_IN_SET(d.category_id, CategoryIds) AND FIND_IN_SET(d.sales_id, SalesIds)
    GROUP BY d.category_id, c.category_name
    ORDER BY c.category_name;
    SELECT d.sales_id, g.month, g.year, SUM(d.inventory_level) AS inventory_level,
        SUM(d.future_order_expected) AS future_order_expected, SUM(d.sales) AS sales, SUM(d.cogs) AS cogs,
        SUM(d.nonmoving_inventory) AS nonmoving_inventory
    FROM gm_sales_data d JOIN gm_sales g ON g.id = d.sales_id
    WHERE FIND_IN_SET(d.category_id, CategoryIds) AND FIND_IN_SET(d.sales_id, SalesIds)
    GROUP BY d.sales_id, g.month, g.year
    ORDER BY g.year, g.month;
END //

-- DEFCON and summary: a row per store category with its data row of the month (defaults where none).
CREATE PROCEDURE SelectMonthCategoryData(ReportType VARCHAR(50), StoreId INT, MonthId INT, YearId INT)
BEGIN
    SELECT ReportType AS report_type, g.id AS sales_id, MonthId AS month, YearId AS year, c.id AS category_id,
        c.category_name, c.category_description,
        COALESCE(d.inventory_level, 0) AS inventory_level, COALESCE(d.future_order_expected, 0) AS future_order_expected,
        COALESCE(d.sales, 0) AS sales, COALESCE(d.cogs, 0) AS cogs, COALESCE(d.nonmoving_inventory, 0) AS nonmoving_inventory,
        COALESCE(d.projected_increase, ProjectionDefault('projected_increase')) AS projected_increase,
        COALESCE(d.projected_margin, ProjectionDefault('projected_margin')) AS projected_margin,
        COALESCE(d.projected_turns, ProjectionDefault('projected_turns')) AS projected_turns,
        COALESCE(d.projected_sales_override, 0) AS projected_sales_override,
        COALESCE(d.projected_cogs_override, 0) AS projected_cogs_override
    FROM categories c
    LEFT JOIN gm_sales g ON g.store_id = c.store_id AND g.month = MonthId AND g.year = YearId
    LEFT JOIN gm_sales_data d ON d.sales_id = g.id AND d.category_id = c.id
    WHERE c.store_id = StoreId
    ORDER BY c.category_name, c.id;
END //

CREATE PROCEDURE GetGMDefconData(StoreId INT, MonthId INT, YearId INT)
BEGIN
    DECLARE NextMonth INT DEFAULT MonthId % 12 + 1;
    DECLARE NextYear INT DEFAULT YearId + (MonthId = 12);
    CALL SelectMonthCategoryData('Current_Year_Current_Month', StoreId, MonthId, YearId);
    CALL SelectMonthCategoryData('Current_Year_Next_Month', StoreId, NextMonth, NextYear);
    CALL SelectMonthCategoryData('Prev_Year_Current_Month', StoreId, MonthId, YearId - 1);
    CALL SelectMonthCategoryData('Prev_Year_Next_Month', StoreId, NextMonth, NextYear - 1);
END //

CREATE PROCEDURE GetOTBSummaryData(StoreId INT, MonthId INT, YearId INT)
BEGIN
    CALL SelectMonthCategoryData('current_month_summary', StoreId, MonthId, YearId);
    CALL SelectMonthCategoryData('next_month_summary', StoreId, MonthId % 12 + 1, YearId + (MonthId = 12));
    SELECT 'previous_year_sales' AS report_type, c.id AS category_id, c.category_name, g.month, g.year,
        d.sales, d.cogs
    FROM categories c JOIN gm_sales_data d ON d.category_id = c.id JOIN gm_sales g ON g.id = d.sales_id
    WHERE c.store_id = StoreId AND g.year = YearId - 1
    ORDER BY c.category_name, c.id, g.month;
END //

DELIMITER ;
