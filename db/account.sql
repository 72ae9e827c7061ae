-- Accounts, stores, departments, roles and permissions.

CREATE TABLE users (
    id INT AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(100) NOT NULL UNIQUE,
    first_name VARCHAR(100),
    last_name VARCHAR(100),
    date_registered DATETIME,
    is_admin TINYINT(1) NOT NULL DEFAULT 0,
    is_active TINYINT(1) NOT NULL DEFAULT 1,
    password VARCHAR(255),
    salt VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE stores (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_name VARCHAR(100) NOT NULL,
    store_description VARCHAR(255),
    store_status VARCHAR(20)
);

CREATE TABLE departments (
    id INT AUTO_INCREMENT PRIMARY KEY,
    department_name VARCHAR(100) NOT NULL,
    department_code VARCHAR(10) NOT NULL UNIQUE,
    department_status VARCHAR(20),
    allow_commissions TINYINT(1) NOT NULL DEFAULT 0,
    track_sales TINYINT(1) NOT NULL DEFAULT 0
);

-- A NULL department_id maps the user to the whole store: a store manager.
CREATE TABLE user_store_departments (
    user_id INT NOT NULL,
    store_id INT NOT NULL,
    department_id INT NULL,
    modified_by INT,
    date_modified DATETIME
);

CREATE TABLE roles (
    id INT AUTO_INCREMENT PRIMARY KEY,
    role_name VARCHAR(50) NOT NULL UNIQUE,
    department_mapping VARCHAR(100),
    is_store_specific TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE user_roles (
    user_id INT NOT NULL,
    role_id INT NOT NULL,
    PRIMARY KEY (user_id, role_id)
);

CREATE TABLE permissions (
    id INT AUTO_INCREMENT PRIMARY KEY,
    permission_name VARCHAR(100) NOT NULL UNIQUE,
    permitted_roles VARCHAR(255)
);

INSERT INTO departments(department_name, department_code, department_status, allow_commissions, track_sales) VALUES
    ('Vehicle', 'VHS', 'Active', 1, 0),
    ('F&I', 'FI', 'Active', 1, 0),
    ('Accounting', 'ACT', 'Active', 0, 0),
    ('CIT', 'CIT', 'Active', 0, 0),
    ('Payroll', 'PR', 'Active', 0, 0),
    ('General Merchandise', 'GM', 'Active', 0, 1),
    ('Service', 'SRV', 'Active', 0, 1),
    ('Parts OTC', 'POTC', 'Active', 0, 1),
    ('Online', 'ONL', 'Active', 0, 1),
    ('Technician', 'TCH', 'Active', 0, 1);

INSERT INTO roles(role_name, department_mapping, is_store_specific) VALUES
    ('Admin', NULL, 0),
    ('StoreManager', NULL, 0),
    ('LeaderboardViewer', 'GM,POTC,SRV,ONL,TCH', 1),
    ('VehicleSalesManager', 'VHS', 1),
    ('CITViewer', 'ACT,CIT,VHS,FI', 1),
    ('CITEditor', 'CIT', 1),
    ('AccountingViewer', 'ACT', 1),
    ('CommissionViewer', 'PR', 1),
    ('SalesCommissionManager', 'PR', 1),
    ('FinanceCommissionManager', 'PR', 1),
    ('InventoryManager', 'GM', 1),
    ('ServiceViewer', 'SRV', 1),
    ('PartsViewer', 'POTC', 1),
    ('OnlineViewer', 'ONL', 1);

INSERT INTO permissions(permission_name, permitted_roles) VALUES
    ('UM_CanView', 'Admin,StoreManager'),
    ('UM_CanAssignDept', 'Admin,StoreManager'),
    ('EM_CanView', 'Admin'),
    ('EM_CanManageSalesCommissions', 'Admin'),
    ('EM_CanManageFinanceCommissions', 'Admin'),
    ('DS_CanViewLeaderboard', 'Admin'),
    ('DS_CanViewUpdate', 'Admin'),
    ('VHS_CanViewSalesEntry', 'Admin'),
    ('VHS_CanViewManagerReport', 'Admin'),
    ('VHS_CanViewSalesLeaderboard', 'Admin'),
    ('VHS_CanViewFinanceLeaderboard', 'Admin'),
    ('VHS_CanViewGPDetails', 'Admin'),
    ('VHS_CanEditGPDetails', 'Admin'),
    ('CIT_CanView', 'Admin'),
    ('CIT_CanEdit', 'Admin'),
    ('COMM_CanViewReport', 'Admin'),
    ('COMM_CanViewDrilldown', 'Admin'),
    ('RN_CanView', 'Admin'),
    ('INV_CanView', 'Admin'),
    ('INV_CanViewMTDEntry', 'Admin'),
    ('INV_CanEditMTDEntry', 'Admin'),
    ('INV_CanManageCategory', 'Admin'),
    ('INV_CanViewBatchEntry', 'Admin'),
    ('INV_CanEditBatchEntry', 'Admin'),
    ('INV_CanViewDEFCON', 'Admin'),
    ('OTB_CanViewCategoryReport', 'Admin'),
    ('OTB_CanViewGroupReport', 'Admin'),
    ('OTB_CanViewSummaryReport', 'Admin'),
    ('ACT_CanView', 'Admin'),
    ('SRV_CanView', 'Admin'),
    ('POTC_CanView', 'Admin'),
    ('ONL_CanView', 'Admin');

DELIMITER //

-- NULL matches any user id or name; roles are the user's role names joined by commas.
CREATE PROCEDURE SelectUsers(IN UserId INT, IN Name VARCHAR(100))
BEGIN
    SELECT u.id, u.username, u.first_name, u.last_name, u.date_registered, u.is_admin, u.is_active, u.password, u.salt,
        (SELECT GROUP_CONCAT(r.role_name ORDER BY r.id) FROM user_roles ur JOIN roles r ON r.id = ur.role_id WHERE ur.user_id = u.id) AS roles
    FROM users u
    WHERE (UserId IS NULL OR u.id = UserId) AND (Name IS NULL OR u.username = Name)
    ORDER BY u.username;
END //

CREATE PROCEDURE GetAllUsers()
BEGIN
    CALL SelectUsers(NULL, NULL);
END //

CREATE PROCEDURE GetUser(IN UserId INT)
BEGIN
    CALL SelectUsers(COALESCE(UserId, 0), NULL);
END //

CREATE PROCEDURE GetUserByUserName(IN Name VARCHAR(100))
BEGIN
    CALL SelectUsers(NULL, COALESCE(Name, ''));
END //

CREATE PROCEDURE GetAllUserStoreDepartmentMappings()
BEGIN
    SELECT usd.user_id, usd.store_id, s.store_name, usd.department_id, d.department_name
    FROM user_store_departments usd
    JOIN stores s ON s.id = usd.store_id
    LEFT JOIN departments d ON d.id = usd.department_id
    ORDER BY usd.user_id, s.store_name, d.id;
END //

CREATE PROCEDURE SaveUser(IN UserId INT, IN Name VARCHAR(100), IN FirstName VARCHAR(100), IN LastName VARCHAR(100),
    IN IsAdmin TINYINT(1), IN IsActive TINYINT(1), IN RegDate DATETIME, IN Pwd VARCHAR(255), IN Slt VARCHAR(255), OUT SavedUserId INT)
BEGIN
    IF UserId <= 0 THEN
        INSERT INTO users(username, first_name, last_name, is_admin, is_active, date_registered, password, salt)
        VALUES (Name, FirstName, LastName, IsAdmin, IsActive, RegDate, Pwd, IFNULL(Slt, ''));
        SET SavedUserId = LAST_INSERT_ID();
    ELSE
        UPDATE users SET username = Name, first_name = FirstName, last_name = LastName, is_admin = IsAdmin, is_active = IsActive,
            date_registered = RegDate, password = Pwd, salt = IFNULL(Slt, '')
        WHERE id = UserId;
        SET SavedUserId = UserId;
    END IF;
END //

-- Only the stores the modifier may assign change: every store for an admin, else the stores the
-- modifier manages (whole-store rows). The user's rows of other stores stay.
CREATE PROCEDURE SaveUserStoreDepartmentMappings(IN UserId INT, IN ModifierUserId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS temp_tbl_assignable_stores;
    CREATE TEMPORARY TABLE temp_tbl_assignable_stores(store_id INT PRIMARY KEY);
    IF EXISTS (SELECT 1 FROM users WHERE id = ModifierUserId AND is_admin = 1) THEN
        INSERT INTO temp_tbl_assignable_stores(store_id) SELECT id FROM stores;
    ELSE
        INSERT IGNORE INTO temp_tbl_assignable_stores(store_id)
        SELECT store_id FROM user_store_departments WHERE user_id = ModifierUserId AND department_id IS NULL;
    END IF;

    DELETE FROM user_store_departments
    WHERE user_id = UserId AND store_id IN (SELECT store_id FROM temp_tbl_assignable_stores);

    INSERT INTO user_store_departments(user_id, store_id, department_id, modified_by, date_modified)
    SELECT DISTINCT t.user_id, t.store_id, t.dept_id, ModifierUserId, NOW()
    FROM temp_tbl_user_store_dept t JOIN temp_tbl_assignable_stores a ON a.store_id = t.store_id
    WHERE t.user_id = UserId;

    DROP TEMPORARY TABLE temp_tbl_assignable_stores;
END //

CREATE PROCEDURE RefreshRoleMappingForUser(IN UserId INT)
BEGIN
    DELETE FROM user_roles WHERE user_id = UserId;

    INSERT INTO user_roles(user_id, role_id)
    SELECT u.id, r.id FROM users u JOIN roles r ON r.role_name = 'Admin' WHERE u.id = UserId AND u.is_admin = 1;

    INSERT INTO user_roles(user_id, role_id)
    SELECT UserId, r.id FROM roles r
    WHERE r.role_name = 'StoreManager'
        AND EXISTS (SELECT 1 FROM user_store_departments WHERE user_id = UserId AND department_id IS NULL);

    INSERT INTO user_roles(user_id, role_id)
    SELECT DISTINCT UserId, r.id FROM roles r
    JOIN departments d ON FIND_IN_SET(d.department_code, r.department_mapping) > 0
    JOIN user_store_departments usd ON usd.department_id = d.id
    WHERE usd.user_id = UserId;
END //

CREATE PROCEDURE GetRoles()
BEGIN
    SELECT id, role_name, department_mapping, is_store_specific FROM roles ORDER BY id;
END //

CREATE PROCEDURE GetPermissions()
BEGIN
    SELECT id, permission_name, permitted_roles FROM permissions ORDER BY id;
END //

-- The flags come as the text '0' or '1'.
CREATE PROCEDURE GetStoreDepartmentMappingForUser(IN UserId INT)
BEGIN
    SELECT usd.user_id, usd.store_id, s.store_name, s.store_status, s.store_description,
        usd.department_id, d.department_name, d.department_code, d.department_status,
        CAST(d.allow_commissions AS CHAR) AS allow_commissions, CAST(d.track_sales AS CHAR) AS track_sales
    FROM user_store_departments usd
    JOIN stores s ON s.id = usd.store_id
    LEFT JOIN departments d ON d.id = usd.department_id
    WHERE usd.user_id = UserId
    ORDER BY s.store_name, d.id;
END //

CREATE PROCEDURE GetStores()
BEGIN
    SELECT id, store_name, store_description, store_status FROM stores ORDER BY store_name;
END //

CREATE PROCEDURE GetDepartments()
BEGIN
    SELECT id, department_name, department_code, department_status, allow_commissions, track_sales
    FROM departments ORDER BY id;
END //

DELIMITER ;
